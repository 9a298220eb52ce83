/*
 * Maps a semicolon-separated export without a header row, with five fields per line: date, text,
 * amount, balance and currency. The format is recognised by the first line having exactly five
 * fields and a dd-MM-yyyy date in the first one.
 */
using System.Collections.Generic;
using BankFileParser.Enums;
using BankFileParser.Interfaces;
using BankFileParser.Models;
using BankFileParser.Extensions;

namespace BankFileParser.BankFileFormats
{
    public class SdcCsvFil : BankFile, IBankFileType
    {
        public override string GetCaption()
        {
            return "Sdc CSV";
        }

        public override bool TestFil()
        {
            var result = base.TestFil();
            var felter = FilIndhold[0].SafeSplitToArray(';');
            // A wrong field count throws FileTypeException, while a first field that fails to
            // convert as a date only makes TestFil return false.
            if (felter.Length != 5)
                throw new FileTypeException("Ikke Sdc CSV format");
            try
            {
                felter[0].ToDateTime("dd-MM-yyyy");
            }
            catch
            {
                return false;
            }
           return result;
        }

        public override bool Map(string linje, TransactionLine trans, int linjeNo)
        {
            var felter = linje.SafeSplitToArray(';');

            // Any line without exactly five fields is skipped; registration and account number
            // come from this object, not from the file.
            if (felter.Length == 5 )
            {
                trans.BankRegNr = BankRegNr;
                trans.BankkontoNr = BankKontoNr;
                trans.Valutakode = felter[4];
                trans.BogfDato = felter[0].ToDateTime("dd-MM-yyyy");
                // Booking and value date both come from field 0.
                trans.ValorDato = felter[0].ToDateTime("dd-MM-yyyy");
                trans.Tekst = felter[1];
                var belob = felter[2].ToDecimal(100);
                trans.Belob = belob;
                trans.Saldo = felter[3].ToDecimal(100);
                return true;
            }
            return false;
        }

        #region IBankFileType Members

        public FileBankType TestBankFileType(List<string> fileData, string fileName = "")
        {
            var felter = fileData[0].SafeSplitToArray(';');
            if (felter.Length != 5)
                return FileBankType.Ukendt;
            try
            {
                felter[0].ToDateTime("dd-MM-yyyy");
            }
            catch
            {
                return FileBankType.Ukendt;
            }
            return FileBankType.SdcCsvFil;
        }

        #endregion
    }
}
