/*
 * Maps comma-separated rows of a Danske Bank PTO extract into TransactionLine objects, with field
 * positions given by PtoField. One marker in the first field both identifies the file, through the
 * first line, and selects the rows that Map turns into transactions. Every mapped row gets the
 * same placeholder registration number. HentTransaktioner therefore fills neither registration nor
 * account number from header values and groups the rows by account number.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using static BankFileParser.Enums.FileBankType;
using static BankFileParser.Extensions.ExtensionMethods;
using static BankFileParser.Extensions.FileStringHelper;

namespace BankFileParser.BankFileFormats
{
    /// <summary>
    /// </summary>
    /// <seealso cref="BankFileParser.BankFileFormats.BankFile" />
    public class DanskeBankPtoFil : BankFile, Interfaces.IBankFileType
    {
        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="DanskeBankPtoFil"/> class.
        /// </summary>
        public DanskeBankPtoFil() { SortOrder = Sort.Normal; }

        #endregion Constructors

        #region Methods (5)

        // Public Methods (5) 

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override string GetCaption() { return "Danske Bank, PTO udtræk"; }

        /// <summary>
        /// </summary>
        /// <param name="linje"></param>
        /// <param name="trans"></param>
        /// <param name="linjeNo"></param>
        /// <returns></returns>
        public override bool Map(string linje, Models.TransactionLine trans, int linjeNo)
        {
            // Hent selve indholdet
            var arrayData = linje.NewSafeSplitToArray(',');
            if (arrayData[0].Equals("CMKV"))
            {
                // The value starts with BankRegNotAssigned. That makes HentTransaktioner leave a
                // blank account number blank, and lets GetAccount fall back to matching on account
                // number alone.
                trans.BankRegNr   = BankRegNotAssigned + "_" + ProviderIdDanskeBankErhverv;
                trans.BankkontoNr = arrayData[(int) PtoField.AcccountNo];
                // Vi tager kun DKK
                trans.Valutakode = "DKK";
                // Quotes are stripped before the date is parsed as day, month and two-digit year.
                trans.BogfDato   = arrayData[(int) PtoField.BookingDate].Replace("\"", "")
                                                       .ToDateTime("ddMMyy");
                trans.ValorDato  = arrayData[(int) PtoField.ValueDate].Replace("\"", "")
                                                       .ToDateTime("ddMMyy");
                // FilDato belongs to the whole file. It is read year first from the first six
                // characters of the creation field, and every mapped row overwrites it, so the
                // last row's value remains.
                FilDato          = arrayData[(int) PtoField.Creation].Replace("\"", "")
                                                    .SafeSubstring(0, 6)
                                                    .ToDateTime("yyMMdd");
                trans.Tekst      = arrayData[(int) PtoField.ShortAdvice];
                // The booked amount is read with en-US culture, where a dot is the decimal
                // separator. The balance uses ToDecimal without a culture.
                var result       = arrayData[(int) PtoField.BookedAmount].Replace("\"", "")
                                                     .ToDecimal(new CultureInfo("en-US"));
                trans.Belob      = result;
                trans.Saldo      = arrayData[(int) PtoField.Balance].Replace("\"", "")
                                                   .ToDecimal();
                trans.KtoPstLbNr = arrayData[(int) PtoField.DeliveryId] + linjeNo.ToString()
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
            if (!fileData[0].SafeSplitToArray(',')[0].Equals("CMKV")) { return Ukendt; }
            return Enums.FileBankType.DanskeBankPtoFil;
        }

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override bool TestFil()
        {
            var result = base.TestFil();
            // A first line without the marker throws FileTypeException, whereas TestBankFileType
            // returns Ukendt for the same case.
            if (!FilIndhold[0].SafeSplitToArray(',')[0].Equals("CMKV"))
            {
                throw new Extensions.FileTypeException("Ikke Danske Bank PTO format");
            }
            return result;
        }

        #endregion Methods

        #region Enums (1)

        /// <summary>
        /// Zero-based field positions in a comma-split PTO row. Point is the marker field checked
        /// by Map and by both detection methods.
        /// </summary>
        public enum PtoField
        {
            #region Unnamed Constants (9)

            Point = 0,
            Creation = 1,
            DeliveryId = 2,
            AcccountNo = 3,
            BookingDate = 4,
            ValueDate = 5,
            BookedAmount = 6,
            ShortAdvice = 7,
            Balance = 8

            #endregion Unnamed Constants
        } // enum PtoField

        #endregion Enums
    } // class DanskeBankPtoFil
} // namespace BankFileParser.BankFileFormats
