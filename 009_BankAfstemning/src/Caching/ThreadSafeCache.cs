using System;
using System.Collections.Concurrent;

namespace BankAfstemning.Caching
{
	public class ThreadSafeCache<T> : ThreadSafeCache<string, T>
	{
	}

	public class ThreadSafeCache : ThreadSafeCache<string, object>
	{
		public static ThreadSafeCache Global
		{
			get { return _global.Value; }
		}
		private static readonly Lazy<ThreadSafeCache> _global = new Lazy<ThreadSafeCache>();
	}
}
