/*
 * Maps a semicolon-separated export with a header row of Dato, Tekst, Rente fra, Beløb and Saldo.
 * TestBankFileType removes all quotes and checks those five names case-insensitively, while
 * TestFil only checks that the first line begins with "Dato". Map skips the header row and reads
 * date, text, amount and balance from fixed columns. It takes registration and account number from
 * this object rather than from the file and sets the currency to DKK.
 */
using System;
using System.Collections.Generic;
using BankFileParser.Enums;
using BankFileParser.Interfaces;
using BankFileParser.Models;
using BankFileParser.Extensions;

namespace BankFileParser.BankFileFormats
{
    public class NykreditCsvFil : BankFile, IBankFileType
    {
        public NykreditCsvFil() { SortOrder = Sort.Reversed; }

        public override string GetCaption()
        {
            return "Nykredit CSV";
        }

        public override bool TestFil()
        {
            var result = base.TestFil();
            var header = FilIndhold[0].Replace("\"", "").SafeSubstring(0, 4);
            if (!header.Equals("Dato"))
                throw new FileTypeException("Ikke Nykredit CSV format");
            return result;
        }

        public override bool Map(string linje, TransactionLine trans, int linjeNo)
        {
            var felter = linje.SafeSplitToArray(';');

            // The data split does not remove quotes, so they are removed before the check to also
            // catch a quoted "Dato" header row here.
            if (!felter[0].Replace("\"", "").Equals("Dato"))
            {
                trans.BankRegNr = BankRegNr;
                trans.BankkontoNr = BankKontoNr;
                trans.Valutakode = "DKK";
                // Dates are in dd.MM.yyyy form, and booking and value date are the same.
                trans.BogfDato = felter[0].ToDateTime("dd.MM.yyyy");
                trans.ValorDato = felter[0].ToDateTime("dd.MM.yyyy");
                trans.Tekst = felter[1];
                // Field 2, the "Rente fra" column, is passed over; amount and balance are fields 3
                // and 4.
                var belob = felter[3].ToDecimal(1);
                trans.Belob = belob;
                trans.Saldo = felter[4].ToDecimal(1);

                return true;
            }

            return false;
        }

        #region IBankFileType Members

        public FileBankType TestBankFileType(List<string> fileData, string fileName = "")
        {
            var wfields = fileData[0];
            var result = false;
            var felter = wfields.Replace("\"", "").Split(';');
            // A header with fewer than five fields is unknown, while extra columns after Saldo are
            // allowed.
            if (felter.Length >= 5)
            {
                result = felter[0].Equals("Dato", StringComparison.CurrentCultureIgnoreCase) &&
                         felter[1].Equals("Tekst", StringComparison.CurrentCultureIgnoreCase) &&
                         felter[2].Equals("Rente fra", StringComparison.CurrentCultureIgnoreCase) &&
                         felter[3].Equals("Beløb", StringComparison.CurrentCultureIgnoreCase) &&
                         felter[4].Equals("Saldo", StringComparison.CurrentCultureIgnoreCase);
            }


            if (!result)
                return FileBankType.Ukendt;

            return FileBankType.NykreditCsvFil;
        }

        #endregion
    }
}
