using BankFileParser.Extensions;

namespace KonvToolbox
{
    /// <summary>
    /// The string helpers that files reach through KonvToolbox; BankFileParser holds them.
    /// </summary>
    public static class StringExtensions
    {
        public static string SafeSubstring(this string input, int start, int length)
        {
            return FileStringHelper.SafeSubstring(input, start, length);
        }

        public static string FirstCharToUpper(this string input)
        {
            return FileStringHelper.FirstCharToUpper(input);
        }
    }
}
