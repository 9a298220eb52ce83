using System.Linq;
using System.Reflection;
using BankFileParser.Enums;

namespace BankFileParser.Extensions
{
    public static class FileStringEnum
    {
        /// <summary>
        /// Returns the StringValue text of the member. Another name of a member has no text of its own,
        /// so the first member with the value gives it.
        /// </summary>
        public static string GetStringValue(this FileBankType value)
        {
            return typeof(FileBankType).GetFields(BindingFlags.Public | BindingFlags.Static)
                                       .Where(f => value.Equals(f.GetValue(null)))
                                       .Select(f => f.GetCustomAttribute<StringValueAttribute>())
                                       .FirstOrDefault(a => a != null)?.Value;
        }
    }
}
