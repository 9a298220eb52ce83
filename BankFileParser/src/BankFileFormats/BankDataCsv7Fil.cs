/*
 * Turns semicolon-separated rows of one bank export layout into TransactionLine objects, and
 * recognises the layout by a first line that starts with five dashes once quotes are removed.
 * BankFile.IndlaesFil calls Map for each non-blank line, keeps the rows it returns true for and
 * records any exception as an error for that line. SortOrder is Normal, so the rows are grouped
 * into accounts in file order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using static BankFileParser.Enums.FileBankType;
using static BankFileParser.Extensions.ExtensionMethods;
using static BankFileParser.Extensions.FileStringHelper;

namespace BankFileParser.BankFileFormats
{
    /// <summary>
    /// </summary>
    /// <seealso cref="BankFileParser.BankFileFormats.BankFile" />
    public class BankDataCsv7Fil : BankFile, Interfaces.IBankFileType
    {
        #region Data Members (1)

        private const string FormatString = "Bankdata, CSV Udgave 7";

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="BankDataCsv7Fil"/> class.
        /// </summary>
        public BankDataCsv7Fil() { SortOrder = Sort.Normal; }

        #endregion Constructors

        #region Methods (5)

        // Public Methods (5) 

        public override string GetCaption() { return FormatString; }

        public override bool Map(string linje, Models.TransactionLine trans, int linjeNo)
        {
            var linjeSplit = linje.NewSafeSplitToArray(';');
            // Only rows whose first field equals this record marker become transactions. Any other
            // row returns false, and IndlaesFil drops it without an error.
            if (linjeSplit[0].Equals("ED010103000011"))
            {
                // Field 3 holds the registration number and the account number in one string. Both
                // substrings skip its first character and start at offsets 1 and 5.
                var textForAccount = linjeSplit[3];
                trans.BankRegNr    = textForAccount.SafeSubstring(1, 4);
                trans.BankkontoNr  = textForAccount.SafeSubstring(5, 10);
                trans.Valutakode   = linjeSplit[7];
                trans.BogfDato     = linjeSplit[4].ToDateTime("dd-MM-yyyy");
                trans.ValorDato    = linjeSplit[4].ToDateTime("dd-MM-yyyy");
                trans.Tekst        = linjeSplit[6];
                // Under Danish culture a comma is the decimal separator and a dot groups
                // thousands, so "1.234,56" is read as 1234.56.
                var result         = linjeSplit[8].ToDecimal(new CultureInfo("da-DK"), 1);
                trans.Belob        = result;
                trans.Saldo        = linjeSplit[10].ToDecimal(new CultureInfo("da-DK"), 1);
                // The loop starts at index 34 and stops before the last field, so a row with 37
                // fields reads indexes 34 and 35. Blank fields are skipped, and each kept field
                // ends with a line break. Rows with fewer than 35 fields leave EkstraTekst
                // unchanged.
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

        public Enums.FileBankType TestBankFileType(List<string> fileData, string fileName = "")
        {
            if (!fileData[0].Replace("\"", "")
                                  .SafeSubstring(0, 5)
                                  .Equals("-----")) { return Ukendt; }
            return Enums.FileBankType.BankDataCsv7Fil;
        }

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override bool TestFil()
        {
            // base.TestFil fills FilIndhold lazily from FilInformation.FileContent before
            // FilIndhold[0] is read. A first line without the dashes throws FileTypeException
            // instead of returning false.
            var result = base.TestFil();
            if (!FilIndhold[0].Replace("\"", "")
                              .SafeSubstring(0, 5)
                              .Equals("-----"))
            {
                throw new Extensions.FileTypeException("Ikke Bankdata, CSV Udgave 7 format");
            }
            return result;
        }

        #endregion Methods
    } // class BankDataCsv7Fil
} // namespace BankFileParser.BankFileFormats
