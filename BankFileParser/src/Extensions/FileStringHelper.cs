using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BankFileParser.Extensions
{
    public static class FileStringHelper
    {
        /// <summary>
        /// Trim the first occurrences of the strings in inputToRemove from the starting substring
        /// </summary>
        /// <param name="value">The input string</param>
        /// <param name="inputToRemoveCollection">Strings to trim from starting substring of input</param>
        /// <returns>Trimmed string</returns>
        public static string TrimStart(this string value, params string[] inputToRemoveCollection)
        {
            // Each string is tried in array order against the result of the one before, ignoring
            // case under the current culture. A match is always at index 0, so "DK1234" with "dk"
            // gives "1234".
            return inputToRemoveCollection.Aggregate(value, (current, inputToRemove) => current.StartsWith(inputToRemove, StringComparison.CurrentCultureIgnoreCase) ?
                current.Remove(current.IndexOf(inputToRemove, StringComparison.CurrentCultureIgnoreCase),
                    current.IndexOf(inputToRemove, StringComparison.CurrentCultureIgnoreCase) + inputToRemove.Length) : current);
        }

        /// <summary>
        /// Trim the last occurrences of the strings in inputToRemove from the ending substring
        /// </summary>
        /// <param name="value">The input string</param>
        /// <param name="inputToRemoveCollection">Strings to trim from ending substring of input</param>
        /// <returns>Trimmed string</returns>
        public static string TrimEnd(this string value, params string[] inputToRemoveCollection)
        {
            // Cuts from the last occurrence to the end: "100 kr" with " kr" gives "100".
            return inputToRemoveCollection.Aggregate(value, (current, inputToRemove) => current.EndsWith(inputToRemove, StringComparison.CurrentCultureIgnoreCase) ?
                current.Substring(0, current.LastIndexOf(inputToRemove, StringComparison.CurrentCultureIgnoreCase)) : current);
        }

        public static string Trim(this string value, params string[] inputToRemoveCollection)
        {
            // All prefixes are handled before any suffix.
            return value.TrimStart(inputToRemoveCollection).TrimEnd(inputToRemoveCollection);
        }
        public static Stream GetStream(this string input)
        {
            var stream = new MemoryStream();
            // The writer is not disposed, because that would close the stream. It writes UTF-8
            // without a byte order mark.
            var writer = new StreamWriter(stream);

            writer.Write(input);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        public static string FormatValues(this string input, object anonObject)
        {
            // ret retur skal vi bruge en copy af inputtet
            var retur = string.Copy(input);
            // Replaces each {PropertyName} with the property's value: "Konto {Nr}" with new { Nr =
            // 5 } gives "Konto 5". A null value removes the placeholder, and placeholders without
            // a matching property stay as they are.
            return anonObject
                .GetType()
                .GetProperties()
                .Aggregate(retur, (current, prop) => current.Replace(string.Concat("{", prop.Name, "}"), prop.GetValue(anonObject)?.ToString()));
        }

        public static string RemoveNonNumeric(this string phone)
        {
            // Keeps only ASCII digits, so "+45 12 34" gives "451234". A match that takes over one
            // second throws RegexMatchTimeoutException.
            return Regex.Replace(phone, @"[^0-9]+", "", RegexOptions.None, System.TimeSpan.FromMilliseconds(1000));
        }

        public static string FirstCharToUpper(this string input)
        {
            if (string.IsNullOrEmpty(input)) return input;
            // Upper-cases the first character with the current culture and leaves the rest
            // unchanged.
            return input.First().ToString().ToUpper() + input.Substring(1);
        }

        /// <summary>
        /// Return the substring of length characters starting at start (Substring doesn't cause an ArgumentOutOfRangeException if start is larger than the length of input).
        /// </summary>
        /// <param name="input">The input string.</param>
        /// <param name="start">Start of substring.</param>
        /// <param name="length">Length of substring.</param>
        /// <returns>The substring.</returns>
        public static string SafeSubstring(this string input, int start, int length)
        {
            // input must not be null and start must not be negative. ("abc", 5, 2) gives "", and
            // ("abcdef", 2, 10) gives "cdef".
            if (input.Length <= start)
            {
                return "";
            }
            else
            {
                if (input.Length - start > length)
                {
                    return input.Substring(start, length);
                }
                else
                {
                    return input.Substring(start);
                }
            }
        }

        /// <summary>
        /// Splitter en streng ind i en liste med strenge.
        /// Eksempelvis hvert element i listen er en linje. 
        /// Der ud over fjernes der også information om lineseparatoren.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="lineDelimiter"></param>
        /// <returns></returns>
        public static List<string> SplitOnLineEndings(this string input, string lineDelimiter)
        {
            if (lineDelimiter != null)
                return input.Split(new[] { lineDelimiter }, StringSplitOptions.None).ToList();
            // CRLF is listed first so that it counts as one break. Empty lines are kept, and a
            // trailing line break gives a last empty entry.
            return input.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None).ToList();
        }
    }
}
