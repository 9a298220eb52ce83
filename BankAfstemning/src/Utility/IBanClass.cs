/*
 * Describes the fixed layout of one country's IBAN. Parse cuts an input into CheckSum, BankCode
 * and AccountNumber at offsets summed from the four lengths.
 */
namespace BankAfstemning.Utility
{
    public class IBanClass
    {
        public IBanClass(string countryCode, int countryCodeLength, int checkSumLength, int bankCodeLength, int accountNumberLength)
        {
            CountryCode = countryCode;
            CountryCodeLength = countryCodeLength;
            CheckSumLength = checkSumLength;
            BankCodeLength = bankCodeLength;
            AccountNumberLength = accountNumberLength;
        }

        public string CountryCode { get; set; }
        public string CheckSum { get; set; }
        public string BankCode { get; set; }
        public string AccountNumber { get; set; }

        private int CountryCodeLength { get; set; }
        private int CheckSumLength { get; set; }
        private int BankCodeLength { get; set; }
        private int AccountNumberLength { get; set; }

        public void Parse(string input)
        {
            if (string.IsNullOrWhiteSpace(input))
            {
                return;
            }
            // Parse returns without changing anything when the input is blank, lacks the
            // CountryCode prefix or is shorter than all four lengths together. Longer input is
            // accepted and its tail ignored. With lengths 2,2,4,10 the minimum is 18 characters:
            // CheckSum is characters 2–3, BankCode 4–7 and AccountNumber 8–17.
            if (!input.StartsWith(CountryCode) ||
                input.Length < CountryCodeLength + CheckSumLength + BankCodeLength + AccountNumberLength)
            {
                return;
            }

            CheckSum = input.Substring(CountryCodeLength, CheckSumLength);
            BankCode = input.Substring(CountryCodeLength + CheckSumLength, BankCodeLength);
            AccountNumber = input.Substring(CountryCodeLength + CheckSumLength + BankCodeLength, AccountNumberLength);
        }
    }
}
