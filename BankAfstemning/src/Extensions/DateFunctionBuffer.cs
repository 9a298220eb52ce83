/*
 * Memoizes DateFunctions.RelativeDate results per base date and offset in one process-wide
 * instance. TryGet answers from the dictionary, or computes the result and stores it. Add, Remove
 * and Clear let callers seed or drop entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DateFunctionsCore;

namespace BankAfstemning.Extensions
{
    public class DateFunctionBuffer
    {
        /// <summary>
        /// Private, so Instance stays the only buffer.
        /// </summary>
        private DateFunctionBuffer()
        {
            _buffer = new Dictionary<(DateTime baseDate, int offSet), DateTime>();
        }

        public static DateFunctionBuffer Instance { get; } = new DateFunctionBuffer();

        public void Clear()
        {
            _buffer.Clear();
        }

        public void Add(DateTime baseDate, int offSet, DateTime result)
        {
            _buffer[(baseDate, offSet)] = result;
        }

        public bool TryGet(DateTime baseDate, int offSet, out DateTime result)
        {
            try
            {
                if (_buffer.TryGetValue((baseDate, offSet), out var date))
                {
                    result = date;
                    return true;
                }

                DateFunctions df = new DateFunctions();
                // An offset of 3 becomes "+3B" and -2 becomes "-2B", because a negative number
                // already carries its sign.
                var newDate = df.RelativeDate(baseDate, offSet >= 0 ? $"+{offSet}B" : $"{offSet}B");
                result = newDate;
                Add(baseDate, offSet, result);
                return true;
            }
            catch
            {
                // A failed computation returns false with the base date and caches nothing, so the
                // next call tries again.
                result = baseDate;
                return false;
            }
        }

        public bool Remove(DateTime baseDate, int offSet)
        {
            return _buffer.Remove((baseDate, offSet));
        }

        public IEnumerable<((DateTime baseDate, int offSet) key, DateTime value)> GetAll()
        {
            return _buffer.Select(entry => (entry.Key, entry.Value));
        }

        public int Count => _buffer.Count;

        private readonly Dictionary<(DateTime baseDate, int offSet), DateTime> _buffer;
    }
}
