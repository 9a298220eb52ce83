/*
 * Wraps List.Find. A miss gives notFoundValue, and any exception, such as one from a null list or
 * predicate, gives errorValue.
 */
using System;
using System.Collections.Generic;

namespace BankAfstemning.Extensions
{
    public static class ListExtension
    {
        public static T TryFind<T>(this List<T> input, Predicate<T> match, T notFoundValue = default, T errorValue = default)
        {
            try
            {
                var item = input.Find(match);

                // For value types item is never null, so a miss yields default(T).
                return item == null ? notFoundValue : item;
            }
            catch
            {
               return errorValue;
            }
        }
    }
}
