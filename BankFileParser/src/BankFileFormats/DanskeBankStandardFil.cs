/*
 * Maps semicolon-separated rows of a Danske Bank standard export into TransactionLine objects. The
 * file is recognised by a first line that begins with "Bogført dato" once quotes are removed. The
 * rows carry no account of their own, so registration and account number are copied from this
 * object's BankRegNr and BankKontoNr. SortOrder is Reversed, so the rows are reversed before
 * HentTransaktioner groups them.
 */
using System;
using System.Collections.Generic;

using static BankFileParser.Enums.FileBankType;
using static BankFileParser.Extensions.ExtensionMethods;
using static BankFileParser.Extensions.FileStringHelper;

namespace BankFileParser.BankFileFormats
{
    public class DanskeBankStandardFil : BankFile, Interfaces.IBankFileType
    {
        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="DanskeBankStandardFil"/> class.
        /// </summary>
        public DanskeBankStandardFil() { SortOrder = Sort.Reversed; }

        #endregion Constructors

        #region Methods (5)

        // Public Methods (5) 

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override string GetCaption() { return "Danske Bank, standard udtræk"; }

        /// <summary>
        /// </summary>
        /// <param name="linje"></param>
        /// <param name="trans"></param>
        /// <param name="linjeNo"></param>
        /// <returns></returns>
        public override bool Map(string linje, Models.TransactionLine trans, int linjeNo)
        {
            // Hent selve indholdet
            var arrayData = linje.SafeSplitToArray(';');
            // Only a row whose second field is "Rentedato" is skipped; every other row is mapped.
            // A row with unreadable fields therefore raises an exception, which IndlaesFil records
            // as an error for that line.
            if (!arrayData[1].Equals("Rentedato"))
            {
                // Copied from this file object, so every row lands in the same account. These
                // properties may still be blank here, and HentTransaktioner fills blanks from the
                // same values.
                trans.BankRegNr   = BankRegNr;
                trans.BankkontoNr = BankKontoNr;
                trans.Valutakode  = "DKK";
                // Dates use dots, day first, with a four-digit year. Booking and value date both
                // come from the first field.
                trans.BogfDato    = arrayData[0].ToDateTime("dd.MM.yyyy");
                trans.ValorDato   = arrayData[0].ToDateTime("dd.MM.yyyy");
                trans.Tekst       = arrayData[2];
                // Amount and balance are fields 4 and 5 and are parsed with ToDecimal without a
                // culture. Field 7 becomes EkstraTekst.
                var result        = arrayData[4].ToDecimal();
                trans.Belob       = result;
                trans.EkstraTekst = arrayData[7];
                trans.Saldo      = arrayData[5].ToDecimal();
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
            if (!fileData[0].Replace("\"", "")
                                  .SafeSubstring(0, 12)
                                  .Equals("Bogført dato")) { return Ukendt; }
            return Enums.FileBankType.DanskeBankStandardFil;
        }

        /// <summary>
        /// </summary>
        /// <returns></returns>
        public override bool TestFil()
        {
            // base.TestFil loads FilIndhold first. A first line without the title throws
            // FileTypeException instead of returning false.
            var result = base.TestFil();
            if (!FilIndhold[0].Replace("\"", "")
                              .SafeSubstring(0, 12)
                              .Equals("Bogført dato"))
            {
                throw new Extensions.FileTypeException("Ikke Danske Bank standard format");
            }
            return result;
        }

        #endregion Methods
    } // class DanskeBankStandardFil
} // namespace BankFileParser.BankFileFormats
