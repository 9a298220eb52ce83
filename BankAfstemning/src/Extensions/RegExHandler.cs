/*
 * Translates SQL LIKE patterns into anchored regular expressions and tests strings against them as
 * substring matches, with a one-second match timeout.
 */
using System;
using System.Text.RegularExpressions;

namespace BankAfstemning.Extensions
{
    public static class RegExHandler
    {
        public static string LikeToRegExStr(this string likePattern)
        {
            // "AB_1%" becomes "^AB.1.*$". % maps to .* and _ maps to a dot, bracket groups pass
            // through unescaped, and other text and a lone [ are escaped.
            return "^" + Regex.Replace(likePattern, @"[%_]|\[[^]]*\]|[^%_[]+|\[", match =>
            {
                if (match.Value == "%")
                {
                    return ".*";
                }

                if (match.Value == "_")
                {
                    return ".";
                }

                return match.Value.StartsWith("[") && match.Value.EndsWith("]") ? match.Value : Regex.Escape(match.Value);
            }, RegexOptions.None, TimeSpan.FromMilliseconds(1000)) + "$";
        }

        public static bool MatchesPattern(this string input, string likePattern)
        {
            // Padding with % lets the pattern match anywhere in input.
            var likeRegExStr = ("%" + likePattern + "%").LikeToRegExStr();

            var matches = Regex.Matches(input, likeRegExStr, RegexOptions.None, TimeSpan.FromMilliseconds(1000));

            return matches.Count > 0;
        }
    }
}
