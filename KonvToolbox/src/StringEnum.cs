using System;
using System.Linq;
using System.Reflection;

namespace KonvToolbox
{
    /// <summary>
    /// The same attribute as BankFileParser's StringValueAttribute, under the name the project's
    /// enums use with KonvToolbox; StringEnum reads both.
    /// </summary>
    public class StringValueAttribute : BankFileParser.Extensions.StringValueAttribute
    {
        public StringValueAttribute(string value) : base(value)
        {
        }
    }

    public static class StringEnum
    {
        /// <summary>
        /// The [StringValue] text of an enum member. Another name of the same value has no text of
        /// its own, so the first member with the value that has one gives it; null for null and for
        /// a value without a text.
        /// </summary>
        public static string GetStringValue(Enum value)
        {
            return value?.GetType().GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(f => value.Equals(f.GetValue(null)))
                .Select(f => f.GetCustomAttribute<BankFileParser.Extensions.StringValueAttribute>())
                .FirstOrDefault(a => a != null)?.Value;
        }
    }
}
