using System;
using System.Diagnostics;

using static System.Diagnostics.Trace;

namespace BankFileParser.Extensions
{
    /// <summary>
    /// Holds the IBAN layout of a country and the parts parsed from an IBAN.
    /// </summary>
    public class IBanClass
    {
        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="IBanClass" /> class.
        /// </summary>
        /// <param name="countryCode">The country code.</param>
        /// <param name="countryCodeLength">Length of the country code.</param>
        /// <param name="checkSumLength">Length of the check sum.</param>
        /// <param name="bankCodeLength">Length of the bank code.</param>
        /// <param name="accountNumberLength">Length of the account number.</param>
        public IBanClass(string countryCode, int countryCodeLength, int checkSumLength, int bankCodeLength,
                         int accountNumberLength)
        {
            CountryCode         = countryCode;
            CountryCodeLength   = countryCodeLength;
            CheckSumLength      = checkSumLength;
            BankCodeLength      = bankCodeLength;
            AccountNumberLength = accountNumberLength;
        }

        #endregion Constructors

        #region Properties (5)

        /// <summary>
        /// Gets or sets the CountryCode.
        /// </summary>
        /// <value>The CountryCode.</value>
        public string CountryCode { get; set; }

        /// <summary>
        /// Gets or sets the length of the CountryCode.
        /// </summary>
        /// <value>The length of the CountryCode.</value>
        private int CountryCodeLength { get; set; }

        /// <summary>
        /// Gets or sets the CheckSum.
        /// </summary>
        /// <value>The CheckSum.</value>
        public string CheckSum { get; set; }

        /// <summary>
        /// Gets or sets the length of the CheckSum.
        /// </summary>
        /// <value>The length of the CheckSum.</value>
        private int CheckSumLength { get; set; }

        /// <summary>
        /// Gets or sets the BankCode.
        /// </summary>
        /// <value>The BankCode.</value>
        public string BankCode { get; set; }

        /// <summary>
        /// Gets or sets the length of the BankCode.
        /// </summary>
        /// <value>The length of the BankCode.</value>
        private int BankCodeLength { get; set; }

        /// <summary>
        /// Gets or sets the AccountNumber.
        /// </summary>
        /// <value>The AccountNumber.</value>
        public string AccountNumber { get; set; }

        /// <summary>
        /// Gets or sets the length of the AccountNumber.
        /// </summary>
        /// <value>The length of the AccountNumber.</value>
        private int AccountNumberLength { get; set; }

        #endregion Properties

        #region Methods (1)

        /// <summary>
        /// Parses the string.
        /// </summary>
        /// <param name="input">The input.</param>
        public void Parse(string input)
        {
            // A null or blank input leaves the parsed parts unchanged, so values from an earlier
            // call stay in place.
            if (string.IsNullOrWhiteSpace(input)) { return; }
            // Parts are cut only when the input is at least as long as all four lengths together;
            // for DK that is 2+2+4+10 = 18 characters. Shorter input leaves the parts unset.
            if (input.StartsWith(CountryCode) && input.Length >= CountryCodeLength + CheckSumLength + BankCodeLength
                + AccountNumberLength)
            {
                // The country code is taken as the first CountryCodeLength characters, so each
                // part starts where the previous one ends; for DK the check sum is characters 2-3,
                // the bank code 4-7 and the account number 8-17.
                CheckSum      = input.Substring(CountryCodeLength, CheckSumLength);
                BankCode      = input.Substring(CountryCodeLength + CheckSumLength, BankCodeLength);
                AccountNumber = input.Substring(CountryCodeLength + CheckSumLength + BankCodeLength, AccountNumberLength);
            }
        }

        #endregion Methods
    } // class IBanClass
} // namespace BankFileParser.Extensions
