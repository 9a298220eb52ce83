using System.Collections.Generic;
using BankFileParser.Enums;
using BankFileParser.Interfaces;

namespace BankFileParser.Models
{
    /// <summary>
    /// One account from a file with its transaction lines. String members default to empty, not
    /// null.
    /// </summary>
    public class FileBankAccount : IFileBankAccount
    {
        public FileBankAccount()
        {
            // Starts empty so callers can count lines without a null check.
            Poster = new List<TransactionLine>();
        }

        /// <summary>
        /// BankImportType indicates how the account and items should be handled
        /// </summary>
        public FileBankType ImportType { get; set; }

        /// <summary>
        /// ExternalId => provider internal id, used by aggregators
        /// </summary>
        public string ExternalId { get; set; } = string.Empty;

        /// <summary>
        /// BankCode => Reg nr, used for SEPA and accounts due to poor design in legacy code
        /// </summary>
        public string BankCode { get; set; } = string.Empty;

        /// <summary>
        /// AccountNumber => accountnr
        ///
        /// You should NOT merge the Regnr and accountnr!
        /// </summary>
        public string AccountNumber { get; set; } = string.Empty;

        public List<TransactionLine> Poster { get; set; }
    }
}
