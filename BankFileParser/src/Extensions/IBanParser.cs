using System;
using System.Collections.Generic;

namespace BankFileParser.Extensions
{
    /// <summary>
    /// http://www.barclays.ch/inbusiness/be-iban-decl-20f_fr.pdf
    /// </summary>
    public class IBanParser
    {
        #region Data Members (1)

        /// <summary>
        /// New instances on each use: Parse writes the parsed parts into the one that is found, so
        /// each parse returns its own object. Find returns the first match, so of two entries with
        /// the same country code only the first is ever used.
        /// </summary>
        private static List<IBanClass> Formats => new List<IBanClass>
                                                          {
                                                              new IBanClass("DK", 2, 2, 4, 10),
                                                              new IBanClass("FI", 2, 2, 4, 10),
                                                              new IBanClass("DE", 2, 2, 8, 10),
                                                              new IBanClass("NO", 2, 2, 4, 6),
                                                              new IBanClass("SE", 2, 2, 3, 17),
                                                              new IBanClass("PL", 2, 2, 3, 17),
                                                              new IBanClass("GB", 2, 6, 6, 8),
                                                              new IBanClass("NL", 2, 2, 4, 10),
                                                              new IBanClass("FI", 2, 2, 4, 8)
                                                          };

        #endregion Fields

        #region Methods (1)

        /// <summary>
        /// Parses the string.
        /// </summary>
        /// <param name="input">The input.</param>
        /// <returns></returns>
        public IBanClass ParseString(string input)
        {
            // Null or blank input gives null, as does an input whose prefix matches no country in
            // the list.
            if (string.IsNullOrWhiteSpace(input)) { return null; }
            // Spaces are removed so grouped input such as "DK50 0040 ..." yields the same parts as
            // the compact form.
            var workStr = input.Replace(" ", "").Trim();
            var result  = Formats.Find(c => workStr.StartsWith(c.CountryCode));
            result?.Parse(workStr);
            return result;
        }

        #endregion Methods
    } // class IBanParser
} // namespace BankFileParser.Extensions
