using System.Collections.Generic;

namespace BankAfstemning.Utility
{
    public class IBanParser
    {
        // ReSharper disable once StringLiteralTypo
        private static List<IBanClass> Formats=>new List<IBanClass>
        {
            // Danske IBAN formater
            new IBanClass("DK" ,2,2,4,10),
            new IBanClass("FI" ,2,2,4,10),
            new IBanClass("DE" ,2,2,8,10),
            new IBanClass("NO" ,2,2,4,6),
            new IBanClass("SE" ,2,2,3,17),
            new IBanClass("PL" ,2,2,3,17),
            new IBanClass("GB" ,2,6,6,8),
            new IBanClass("NL", 2,2,4,10),
            new IBanClass("FI" ,2,2,4,8)
        };

        public IBanClass ParseString(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return null;
            }

            var workstr = input.Replace(" ", "").Trim();

            // Find returns the first match, so for a repeated prefix only the earlier entry is
            // ever used.
            var format = Formats.Find(c => workstr.StartsWith(c.CountryCode));
            // Formats builds new instances on each call, so each call returns its own object.
            format?.Parse(workstr);

            return format;
        }
    }
}
