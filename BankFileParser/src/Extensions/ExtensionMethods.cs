/*
 * String conversion helpers for bank file fields: dates in a fixed format, amounts in mixed
 * decimal notations scaled by a factor, and quote-aware splitting of delimited lines.
 * CleanupString marks the delimiters that fall outside double quotes, so NewSafeSplitToArray can
 * split without breaking quoted fields.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace BankFileParser.Extensions
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Removes U+FEFF anywhere in the string, not only at the start, then parses exactly with
        /// the invariant culture; a mismatch throws FormatException.
        /// </summary>
        public static DateTime ToDateTime(this string s, string format = "yyyyMMdd")
        {
            //assume dateformat yyyyMMdd
            s = s.Trim().Replace("\uFEFF", "");
            return DateTime.ParseExact(s, format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Whichever of comma or dot comes last is taken as the decimal point, and the other is
        /// removed as a grouping mark. For example, "1.234,56" becomes "1234.56", and with the
        /// default faktor 100 the result is 12.3456. Unparseable text returns 0 instead of
        /// throwing.
        /// </summary>
        public static decimal ToDecimal(this string s, double faktor = 100)
        {
            string convert = s;
            // https://stackoverflow.com/questions/9829563/convert-decimal-number-of-unknown-format-to-decimal-in-net
            if (convert.Contains(",") && convert.Contains("."))
            {
                var commaLastIndex = convert.LastIndexOf(',');
                var dotLastIndex = convert.LastIndexOf('.');

                if (commaLastIndex > dotLastIndex) // Comma is used as decimalpoint
                {
                    convert = convert.Replace(".", ""); // separator is now empty
                }
                else // dot is decimalpoint
                {
                    convert = convert.Replace(",", ""); // separator is now empty
                }
            }

            convert = convert.Replace(',', '.'); // apply common decimalpoint

            // check if we were able to convert to a decimal value
            if (!decimal.TryParse(convert, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal result))
                return decimal.Zero;
            return result / (decimal)faktor;
        }

        /// <summary>
        /// Unlike the overload above, a parsing failure throws, and faktor defaults to 1.
        /// </summary>
        public static decimal ToDecimal(this string s, CultureInfo cultureinfo, double faktor = 1)
        {
            return Convert.ToDecimal(s, cultureinfo) / (decimal)faktor;
        }

        /// <summary>
        /// Quoted fields separated by commas are first converted to the delimiter: "a","b" with '|'
        /// becomes "a"|"b", then ["a","b"] once the outer quotes are stripped. A field of just two
        /// quotes is kept as it is, and empty or whitespace input returns null.
        /// </summary>
        public static string[] SafeSplitToArray(this string input, char delimiter = '|')
        {
            if (!string.IsNullOrWhiteSpace(input))
            {
                string[] arr = input
                    .Replace("\",\"", "\"" + delimiter + "\"")
                    .Replace("\",", "\"" + delimiter)
                    .Split(delimiter);

                // fjern " længst til højre og venstre for hvert array punkt
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i].StartsWith("\"") && arr[i].EndsWith("\""))
                    {
                        int getal = arr[i].Length - 2;
                        if (getal > 0)
                        {
                            arr[i] = arr[i].Substring(1, getal);
                        }
                    }
                }

                return arr;
            }
            return null;
        }

        /// <summary>
        /// Every double quote is removed after marking, and any '¤' already present in the input
        /// also causes a split.
        /// </summary>
        public static string[] NewSafeSplitToArray(this string input, char delimiter = '|')
        {
            if (!string.IsNullOrWhiteSpace(input))
            {
                input = CleanupString(input, delimiter);
                input = input.Replace("\"", "");
                return input.Split('¤');
            }
            return null;
        }

        /// <summary>
        /// State 0 is outside quotes and state 1 is inside. Only delimiters seen in state 0 become
        /// '¤', so a|"b|c" turns into a¤"b|c".
        /// </summary>
        public static string CleanupString(string input, char delimiter = '|')
        {
            var state = 0;
            var output = new StringBuilder("");
            foreach (var c in input)
            {
                switch (state)
                {
                    case 0:
                        if (c == delimiter)
                        {
                            output.Append('¤');
                            continue;
                        }
                        if (c == '"')
                            state = 1;
                        output.Append(c);
                        break;

                    case 1:
                        if (c == '"')
                            state = 0;
                        output.Append(c);
                        break;
                }
            }
            return output.ToString();
        }
    }
}
