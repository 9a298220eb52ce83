using System;
using System.Collections.Generic;
using System.Linq;

namespace BankFileParser.Extensions
{
    /// <summary>
    /// Attaches one fixed string to a member; the value is set only through the constructor.
    /// </summary>
    public class StringValueAttribute : Attribute
    {
        public string Value { get; }

        public StringValueAttribute(string value) { Value = value; }
    }

    public static class EnumUtil
    {
        /// <summary>
        /// Allow enum values to be iterated upon
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public static IEnumerable<T> GetValues<T>()
        {
            // T must be an enum type, otherwise Enum.GetValues throws ArgumentException.
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
