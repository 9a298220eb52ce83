/*
 * Maps semicolon-separated rows of another bank export layout into TransactionLine objects.
 * IndlaesFil calls Map for each non-blank line: false drops the row and an exception becomes a
 * per-line error. The layout is recognised by the first 14 characters of the first line after
 * quotes are removed. TestBankFileType returns Ukendt on a mismatch, while TestFil throws.
 */
using System;
using System.Collections.Generic;
using System.Text;

using static BankFileParser.Enums.FileBankType;
using static BankFileParser.Extensions.ExtensionMethods;
using static BankFileParser.Extensions.FileStringHelper;

namespace BankFileParser.BankFileFormats
{
    /// <summary>
    /// </summary>
    /// <seealso cref="BankFileParser.BankFileFormats.BankFile" />
    public class BankDataFil : BankFile, Interfaces.IBankFileType
    {
        #region Data Members (1)

        private const string FormatString = "Bankdata fil";

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="BankDataFil"/> class.
        /// </summary>
        public BankDataFil() { SortOrder = Sort.Normal; }

        #endregion Constructors

        #region Methods (5)

        // Public Methods (5) 

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override string GetCaption() { return FormatString; }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="linje"></param>
        /// <param name="trans"></param>
        /// <param name="linjeNo"></param>
        /// <returns></returns>
        public override bool Map(string linje, Models.TransactionLine trans, int linjeNo)
        {
            var linjeSplit = linje.NewSafeSplitToArray(';');
            // Only rows whose first field equals this marker become transactions. The first line
            // starts with the different header marker, so Map returns false for it.
            if (linjeSplit[0].Equals("ED010103000003"))
            {
                // Field 5 holds registration and account number together, split at offsets 1 and 5
                // as in the CSV layout. The currency code sits in field 21.
                var textForAccount = linjeSplit[5];
                trans.BankRegNr    = textForAccount.SafeSubstring(1, 4);
                trans.BankkontoNr  = textForAccount.SafeSubstring(5, 10);
                trans.Valutakode   = linjeSplit[21];
                // Dates are eight digits, year first, with no separators. Booking and value date
                // come from the same field.
                trans.BogfDato     = linjeSplit[2].ToDateTime("yyyyMMdd");
                trans.ValorDato    = linjeSplit[2].ToDateTime("yyyyMMdd");
                trans.Tekst        = linjeSplit[8];
                // Amount and balance go through the ToDecimal overload that takes 100, not the
                // culture-based overload used by the CSV layout.
                var result         = linjeSplit[3].ToDecimal(100);
                trans.Belob        = result;
                trans.Saldo        = linjeSplit[7].ToDecimal(100);
                // Fields from index 34 up to, but not including, the last one are joined into
                // EkstraTekst, one non-blank field per line. Rows with fewer than 35 fields leave
                // it unchanged.
                if (linjeSplit.Length >= 35) {
                    var i = 34;
                    var sb = new StringBuilder("");
                    for (; i < linjeSplit.Length - 1; i++)
                    {
                        var t = linjeSplit[i];
                        if(!string.IsNullOrWhiteSpace(t))
                            sb.AppendLine(t);
                    }
                    trans.EkstraTekst = sb.ToString();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="fileData"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public Enums.FileBankType TestBankFileType(List<string> fileData, string fileName = "")
        {
            if (!fileData[0].Replace("\"", "")
                                  .SafeSubstring(0, 14)
                                  .Equals("ED000000000003")) { return Ukendt; }
            return Enums.FileBankType.BankDataFil;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public override bool TestFil()
        {
            // base.TestFil runs first, so FilIndhold is loaded before its first line is checked.
            var result = base.TestFil();
            if (!FilIndhold[0].Replace("\"", "")
                              .SafeSubstring(0, 14)
                              .Equals("ED000000000003"))
            {
                throw new Extensions.FileTypeException("Ikke Bankdata fil format");
            }
            return result;
        }

        #endregion Methods
    } // class BankDataFil
} // namespace BankFileParser.BankFileFormats
