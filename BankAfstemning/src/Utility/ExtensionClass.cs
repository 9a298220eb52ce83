/*
 * String helpers for pulling digits and numbers out of free text and trimming country-code
 * prefixes, plus a case-insensitive column check on SqlDataReader. A null input string is treated
 * as empty.
 */
using System;
using System.Data.SqlClient;
using System.Linq;

namespace BankAfstemning.Utility
{
    public static class ExtensionClass
    {
        /// <summary>
        /// Scans every field name in the reader's current result set, ignoring case under invariant
        /// culture.
        /// </summary>
        public static bool HasColumn(this SqlDataReader dr, string columnName)
        {
            for (var i = 0; i < dr.FieldCount; i++)
            {
                if (dr.GetName(i).Equals(columnName, StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }
            return false;
        }

        public static string GetNumbers(this string text, int minlength = -1)
        {
            text = text ?? string.Empty;
            var result = new string(text.Where(char.IsDigit).ToArray());
            // minlength applies to the total count of digits gathered from the whole string. If
            // there are too few, the result is empty rather than partial.
            if (minlength > 0 && result.Length < minlength)
                return string.Empty;
            return result;
        }

        public static string GetNumbersAndChar(this string text, char inputChar = ' ')
        {
            text = text ?? string.Empty;
            return new string(text.Where(c => char.IsDigit(c) || c == inputChar).ToArray());
        }

        public static string GetLastNumber(this string text, int minlength = -1, char inputChar = ' ')
        {
            // GetSplitNumbers runs with its default separator, so every non-digit becomes a space
            // before the split on inputChar. Example: "Ref 12-345 x 6789" splits into 12, 345 and
            // 6789, so the last is 6789. With minlength 4, GetFirstNumber would also return 6789.
            var processedString = GetSplitNumbers(text);
            var numbers = processedString.Split(inputChar);
            return minlength > 0
                ? numbers?.LastOrDefault(c => !string.IsNullOrWhiteSpace(c) && c.Length >= minlength)?.Trim() ?? string.Empty
                : numbers?.LastOrDefault(c => !string.IsNullOrWhiteSpace(c))?.Trim() ?? string.Empty;
        }

        public static string GetFirstNumber(this string text, int minlength = -1, char inputChar = ' ')
        {
            var processedString = GetSplitNumbers(text);
            var numbers = processedString.Split(inputChar);
            return minlength > 0
                ? numbers?.FirstOrDefault(c => !string.IsNullOrWhiteSpace(c) && c.Length >= minlength)?.Trim() ?? string.Empty
                : numbers?.FirstOrDefault(c => !string.IsNullOrWhiteSpace(c))?.Trim() ?? string.Empty;
        }

        public static string FixLineEndings(this string text)
        {
            // Each CR and each LF becomes its own space, so a CRLF pair turns into two spaces.
            return text.Replace('\r', ' ').Replace('\n', ' ');
        }

        /// <summary>
        /// Returns the text after the first underscore. "DK_1234" gives "1234", while "DK_" comes
        /// back unchanged because nothing follows the underscore.
        /// </summary>
        public static string CleanUpCountryCode(this string text)
        {
            if (!text.Contains('_')) return text;
            var firstIndexAfterUnderscore = text.IndexOf('_') + 1;
            var length = text.Length - firstIndexAfterUnderscore;
            return length <= 0 ? text : text.Substring(firstIndexAfterUnderscore, length);
        }

        /// <summary>
        /// Keeps the string's length and replaces every character that is not a digit or inputChar
        /// with a space, so digit runs stay apart.
        /// </summary>
        private static string GetSplitNumbers(this string text, char inputChar = ' ')
        {
            text = text ?? string.Empty;
            var chars = text.ToArray();
            var mappedText = new char[chars.Length];
            var i = 0;
            foreach (var c in chars)
            {
                if (char.IsDigit(c) || c == inputChar)
                {
                    mappedText[i] = c;
                }
                else
                {
                    mappedText[i] = ' ';
                }
                i++;
            }

            return new string(mappedText);
        }
    }
}
