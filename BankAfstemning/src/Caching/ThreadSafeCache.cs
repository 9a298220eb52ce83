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
		/// <summary>
		/// Lazy's default mode is thread-safe, so every thread gets the same Global instance.
		/// </summary>
		private static readonly Lazy<ThreadSafeCache> _global = new Lazy<ThreadSafeCache>();
	}

	/// <summary>
	/// A cache that many threads may read and write at once; an absent key gives default(TValue).
	/// </summary>
	public class ThreadSafeCache<TKey, TValue>
	{
		private readonly ConcurrentDictionary<TKey, TValue> _items = new ConcurrentDictionary<TKey, TValue>();

		public TValue Get(TKey key)
		{
			return _items.TryGetValue(key, out var value) ? value : default(TValue);
		}

		public void AddOrUpdate(TKey key, TValue value)
		{
			// The indexer overwrites an existing entry, so the last writer wins.
			_items[key] = value;
		}
	}
}
