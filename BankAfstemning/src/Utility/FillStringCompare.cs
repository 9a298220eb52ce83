using System;
using System.Linq;

namespace BankAfstemning.Utility
{
    public static class FillStringCompare
    {
        /// <summary>
        /// Each step appends all of s, so the result is n copies of s, not n characters. Example:
        /// "ab" with n 3 gives "ababab".
        /// </summary>
        public static string Repeat(string s, int n)
        {
            if (n <= 0)
                return string.Empty;

            return new string(Enumerable.Range(0, n).SelectMany(x => s).ToArray());
        }

        /// <summary>
        /// Compares account numbers as equal when they differ only by leading fill characters, for
        /// example "00123" and "123".
        /// </summary>
        public static bool IsFillStringEqual(this string input, string compareTo, string fillString = "0",
            StringComparison stringComparison = StringComparison.InvariantCultureIgnoreCase)
        {
            // check if input is null or empty string  - these should never be equal.
            if (string.IsNullOrWhiteSpace(input) || string.IsNullOrWhiteSpace(compareTo))
            {
                return false;
            }

            // check for same string - this always returns the same.
            if (input.Equals(compareTo, stringComparison))
            {
                return true;
            }

            // Now we need to make a check with leading string

            // First trim both
            var str1 = input.Trim();
            var str2 = compareTo.Trim();

            // find the longest string
            var len = Math.Max(str1.Length, str2.Length);
            // A fill string longer than one character still yields at least len characters, so the
            // cut below works.
            var fillstr = Repeat(fillString, len);

            // Pad left of str1 with len
            var workstr1 = fillstr + str1;
            // Keeps the last len characters, which left-pads the shorter value. Example: "123"
            // with len 5 becomes "00123".
            var workpad1 = workstr1.Substring(workstr1.Length - len);


            var workstr2 = fillstr + str2;
            workstr2 = workstr2.Substring(workstr2.Length - len);
            // Pad left str 2

            return workpad1.Equals(workstr2, stringComparison);
        }
    }
}
