/*
 * Maps comma-separated rows of a Danske Bank PTX extract into TransactionLine objects, using the
 * positions in PtxField. Rows whose first field is the extract's marker become transactions, and
 * the same marker in the first line identifies the file. SortOrder is Reversed, so
 * HentTransaktioner reverses the mapped rows before grouping them. The shared placeholder
 * registration number makes the grouping go by account number.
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
    public class DanskeBankPtxFil : BankFile, Interfaces.IBankFileType
    {
        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="DanskeBankPtxFil"/> class.
        /// </summary>
        public DanskeBankPtxFil() { SortOrder = Sort.Reversed; }

        #endregion Constructors

        #region Methods (5)

        // Public Methods (5) 

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override string GetCaption() { return "Danske Bank, PTX udtræk"; }

        /// <summary>
        /// </summary>
        /// <param name="linje"></param>
        /// <param name="trans"></param>
        /// <param name="linjeNo"></param>
        /// <returns></returns>
        public override bool Map(string linje, Models.TransactionLine trans, int linjeNo)
        {
            // Hent selve indholdet
            var arrayData = linje.SafeSplitToArray(',');
            // A row with any other first field returns false, and IndlaesFil drops it without an
            // error.
            if (arrayData[0]
                .Equals("CMKXKSX"))
            {
                // As in the PTO extract, the BankRegNotAssigned prefix keeps HentTransaktioner
                // from filling registration or account number from header values.
                trans.BankRegNr   = BankRegNotAssigned + "_" + ProviderIdDanskeBankErhverv;
                trans.BankkontoNr = arrayData[(int) PtxField.AcccountNo];
                // Unlike the PTO layout, the currency is taken from the row instead of being
                // fixed.
                trans.Valutakode  = arrayData[(int) PtxField.CurrencyCode];
                trans.BogfDato    = arrayData[(int) PtxField.BookingDate].Replace("\"", "")
                                                         .ToDateTime("ddMMyy");
                trans.ValorDato   = arrayData[(int) PtxField.ValueDate].Replace("\"", "")
                                                         .ToDateTime("ddMMyy");
                trans.Tekst       = arrayData[(int) PtxField.ShortAdvice];
                // Quotes are removed and the amount is parsed without a culture. FilDato, set
                // next, is rewritten by every mapped row, so after IndlaesFil it holds the last
                // row's creation date.
                var result        = arrayData[(int) PtxField.BookedAmount].Replace("\"", "")
                                                       .ToDecimal();
                // Initial dato for linjerne
                FilDato = arrayData[(int) PtxField.Creation].Replace("\"", "")
                                            .SafeSubstring(0, 6)
                                            .ToDateTime("yyMMdd");
                trans.Belob = result;
                // Every field from index 14 through the last one is joined, one non-blank field
                // per line. A row with no fields past index 13 gets an empty string, because
                // EkstraTekst is always assigned.
                var i = (int) PtxField.ExtAdvice;
                var sb = new StringBuilder("");
                for (; i < arrayData.Length; i++)
                {
                    var t = arrayData[i];
                    if (!string.IsNullOrWhiteSpace(t)) { sb.AppendLine(t); }
                }
                trans.EkstraTekst = sb.ToString();
                trans.Saldo      = arrayData[(int) PtxField.Balance].Replace("\"", "")
                                                  .ToDecimal();
                // Delivery id followed by the 1-based line number padded to four digits, the same
                // scheme as the PTO extract.
                trans.KtoPstLbNr = arrayData[(int) PtxField.DeliveryId] + linjeNo.ToString()
                                                                                 .PadLeft(4, '0');
                return true;
            }
            return false;
        }

        /// <summary>
        /// </summary>
        /// <param name="fileData"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public Enums.FileBankType TestBankFileType(List<string> fileData, string fileName = "")
        {
            if (!fileData[0].SafeSplitToArray(',')[0].Equals("CMKXKSX")) { return Ukendt; }
            return Enums.FileBankType.DanskeBankPtxFil;
        }

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override bool TestFil()
        {
            var result = base.TestFil();
            // base.TestFil loads FilIndhold first. A first line without the marker throws
            // FileTypeException instead of returning false.
            if (!FilIndhold[0].SafeSplitToArray(',')[0].Equals("CMKXKSX"))
            {
                throw new Extensions.FileTypeException("Ikke Danske Bank PTX format");
            }
            return result;
        }

        #endregion Methods

        #region Enums (1)

        /// <summary>
        /// Zero-based field positions in a comma-split PTX row. Map does not read OrgCurrencyCode,
        /// OrgAmount, Technical or StartBalance.
        /// </summary>
        public enum PtxField
        {
            #region Unnamed Constants (15)

            Point = 0,
            Creation = 1,
            DeliveryId = 2,
            AcccountNo = 3,
            BookingDate = 4,
            ValueDate = 5,
            CurrencyCode = 6,
            BookedAmount = 7,
            OrgCurrencyCode = 8,
            OrgAmount = 9,
            ShortAdvice = 10,
            Technical = 11,
            StartBalance = 12,
            Balance = 13,
            ExtAdvice = 14

            #endregion Unnamed Constants
        } // enum PtxField

        #endregion Enums
    } // class DanskeBankPtxFil
} // namespace BankFileParser.BankFileFormats
