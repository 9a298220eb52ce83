using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using BankFileParser.Models;

using static BankFileParser.BankFileFormats.BankFile.Sort;

namespace BankFileParser.BankFileFormats
{
    /// <summary>
    /// </summary>
    /// <seealso cref="BankFileParser.Interfaces.IBankFile" />
    public class BankFile : Interfaces.IBankFile
    {
        #region Data Members (2)

        /// <summary>
        /// Holds the text lines of the file. FilIndhold fills it lazily, and the Excel format fills
        /// it directly.
        /// </summary>
        protected List<string> _fileContents;

        protected List<TransactionLine> Linjer;

        /// <summary>
        /// Marker prefixes for BankRegNr. Lines whose registration number starts with one of these
        /// are matched to an account by account number alone.
        /// </summary>
        public const string BankRegNotAssigned = "BRNA";

        public const string BankRegNotValid = "BRNV";

        public const string ProviderIdDanskeBankErhverv = "DK_DanskeBankErhverv";

        public const string ProviderIdDynamicCrm = "DK_DynamicCrm";

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="BankFile"/> class.
        /// </summary>
        public BankFile()
        {
            FilInformation = new FileInformation();
            Linjer = new List<TransactionLine>();
            _fileContents = new List<string>();
        }

        #endregion Constructors

        #region Properties (7)

        /// <summary>
        /// Gets or sets the filedato.
        /// </summary>
        /// <value>The filedato.</value>
        public DateTime? FilDato { get; set; }

        /// <summary>
        /// Gets or sets the file information.
        /// </summary>
        /// <value>The file information.</value>
        public FileInformation FilInformation { get; set; }

        /// <summary>
        /// Gets or sets the bank reg nr.
        /// </summary>
        /// <value>
        /// The bank reg nr.
        /// </value>
        public string BankRegNr { get; set; }

        /// <summary>
        /// Gets or sets the bank konto nr.
        /// </summary>
        /// <value>
        /// The bank konto nr.
        /// </value>
        public string BankKontoNr { get; set; }

        /// <summary>
        /// Gets or sets the file encoding.
        /// </summary>
        public Encoding FileEncoding { get; set; }

        /// <summary>
        /// Gets FilIndhold.
        /// </summary>
        /// <value>The filindhold.</value>
        protected List<string> FilIndhold
        {
            // Loads the lines from the stream only while the list is empty, so lines already set
            // through SetFilIndhold or by a subclass are never overwritten by the stream content.
            get
            {
                if (_fileContents == null) { _fileContents = new List<string>(); }
                if (_fileContents.Count <= 0)
                {
                    if (FilInformation.FileContent?.Length > 0) { _fileContents = BankFileReader.HentFilIndhold(FilInformation.FileContent, FileEncoding, LineDelimiter); }
                }
                return _fileContents;
            }
        }

        /// <summary>
        /// Gets or sets the line delimiter.
        /// </summary>
        public string LineDelimiter { get; set; }

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        /// <value>
        /// The sort order.
        /// </value>
        public Sort SortOrder { get; set; }

        #endregion Properties

        #region Methods (7)

        // Public Methods (6) 

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public virtual string GetCaption() { return "Kontoudtog fra Bank"; }

        /// <summary>
        /// Hentes the transaktioner.
        /// </summary>
        /// <param name="result">The result.</param>
        public void HentTransaktioner(ReadFileResult result)
        {
            result.Accounts.Clear();
            // Formats with the newest entries first are reversed here, so the lines are grouped in
            // date order. Reverse changes Linjer in place, so a second call flips the order back.
            if (SortOrder == Reversed) { Linjer.Reverse(); }
            foreach (var line in Linjer)
            {
                // Hvis der er angivet en reg nr, så er det med sikkerhed den rigtige konto,
                // hvis ikke så tilføj reg nr fra header.
                if (string.IsNullOrWhiteSpace(line.BankRegNr)) { line.BankRegNr = BankRegNr; }
                if (!string.IsNullOrWhiteSpace(line.BankRegNr)
                    && !line.BankRegNr.StartsWith(BankRegNotValid)
                    && !line.BankRegNr.StartsWith(BankRegNotAssigned))
                {
                    // A line that already has a valid registration number is given the header
                    // account number only where its own account number is blank.
                    if (string.IsNullOrWhiteSpace(line.BankkontoNr)) { line.BankkontoNr = BankKontoNr; }
                    if (string.IsNullOrWhiteSpace(line.BankRegNr)) { line.BankRegNr = BankRegNr; }
                }
            }
            // Accounts are created in the order the lines are met. A line with no usable key joins
            // the first account found.
            foreach (var trans in Linjer)
            {
                var account = GetAccount(result.Accounts, trans);
                if (account == null)
                {
                    account = new FileBankAccount
                              {
                                  AccountNumber = trans.BankkontoNr,
                                  BankCode      = trans.BankRegNr
                              };
                    result.Accounts.Add(account);
                }
                account.Poster.Add(trans);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="fileString"></param>
        public void SetFilIndhold(string fileString)
        {
            // Lines are split on '\n' only, so a "\r" left at the end of a line stays part of its
            // last field. Blank lines are dropped.
            _fileContents = new List<string>();
            foreach (var t in new StringBuilder(fileString).ToString()
                                                            .Split('\n'))
            {
                if (!string.IsNullOrWhiteSpace(t)) { _fileContents.Add(t); }
            }
        }

        /// <summary>
        /// Tests whether the file has content.
        /// </summary>
        /// <returns></returns>
        public virtual bool TestFil() { return FilInformation.FileContent?.Length > 0 || FilIndhold.Any(); }

        /// <summary>
        /// Virtuals the indlaes fil.
        /// </summary>
        /// <param name="result">The result.</param>
        public virtual void IndlaesFil(ReadFileResult result)
        {
            Linjer.Clear();
            // Lines are numbered from 1 in error messages and in Map. A line that fails to map is
            // reported and skipped, and reading continues with the next line.
            for (var linjeNo = 0; linjeNo < FilIndhold.Count; linjeNo++)
            {
                var linje = FilIndhold[linjeNo];
                if (!string.IsNullOrWhiteSpace(linje))
                {
                    var trans = new TransactionLine();
                    try
                    {
                        if (Map(linje, trans, linjeNo + 1))
                        {
                            Linjer.Add(trans);
                        }
                    }
                    catch (Exception exception)
                    {
                        result.InfoMessages.AddError($"Indlæsning af transaktion, linje {linjeNo + 1}"
                                                     , exception.Message
                                                     , -1);
                    }
                }
            }
            result.Information = FilInformation;
        }

        // Protected Methods (1)

        /// <summary>
        /// </summary>
        /// <param name="linje"></param>
        /// <param name="trans"></param>
        /// <param name="linjeNo"></param>
        /// <returns></returns>
        /// <exception cref="NotSupportedException">BankFile</exception>
        public virtual bool Map(string linje, TransactionLine trans, int linjeNo)
        {
            throw new NotSupportedException("BankFile");
        }

        // Private Methods (1) 

        /// <summary>
        /// Gets the account.
        /// </summary>
        /// <param name="accounts">The accounts.</param>
        /// <param name="line">The line.</param>
        /// <returns></returns>
        private FileBankAccount GetAccount(List<FileBankAccount> accounts, TransactionLine line)
        {
            FileBankAccount account = null;
            // Matching rules: both keys blank joins the first account; one key present matches on
            // that key alone; both present must match exactly, except that a marker registration
            // number falls back to the account number.
            if (string.IsNullOrWhiteSpace(line.BankRegNr) || string.IsNullOrWhiteSpace(line.BankkontoNr))
            {
                if (string.IsNullOrWhiteSpace(line.BankRegNr) && string.IsNullOrWhiteSpace(line.BankkontoNr))
                {
                    account = accounts.FirstOrDefault();
                }
                else if (string.IsNullOrWhiteSpace(line.BankRegNr))
                {
                    account = accounts.Find(b => b.AccountNumber.Equals(line.BankkontoNr));
                }
                else
                {
                    account = accounts.Find(b => b.BankCode.Equals(line.BankRegNr));
                }
            }
            else
            {
                account = accounts.Find(b => b.BankCode.Equals(line.BankRegNr) && b.AccountNumber.Equals(line.BankkontoNr));
                if (account == null && line.BankRegNr.StartsWith(BankRegNotValid))
                {
                    account = accounts.Find(b => b.AccountNumber.Equals(line.BankkontoNr));
                }
                if (account == null && line.BankRegNr.StartsWith(BankRegNotAssigned))
                {
                    account = accounts.Find(b => b.AccountNumber.Equals(line.BankkontoNr));
                }
            }
            return account;
        }

        #endregion Methods

        #region Enums (1)

        /// <summary>
        /// Order of the lines in the source file; Reversed means the newest entry comes first.
        /// </summary>
        public enum Sort
        {
            Normal = 0,
            Reversed = 1
        } // enum Sort

        #endregion Enums
    } // class BankFile
} // namespace BankFileParser.BankFileFormats
