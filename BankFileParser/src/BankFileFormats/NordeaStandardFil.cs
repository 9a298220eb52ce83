/*
 * Maps a pipe-separated export recognised by its first line holding "Dato og " from the second
 * character on. Map accepts only lines that have 15 fields, are not the "Bogføringsdato" header
 * row, and carry in field 5 an account number equal to the BankKontoNr set on this object, so
 * lines for other accounts in the same file are skipped.
 */
using System;
using System.Collections.Generic;
using BankFileParser.Enums;
using BankFileParser.Interfaces;
using BankFileParser.Models;
using BankFileParser.Extensions;

namespace BankFileParser.BankFileFormats
{
    public class NordeaStandardFil : BankFile, IBankFileType
    {
        public NordeaStandardFil() { SortOrder = Sort.Reversed; }

        public override string GetCaption()
        {
            return "Nordea, standard udtræk";
        }

        public override bool TestFil()
        {
            var result = base.TestFil();
            var header = FilIndhold[0].SafeSubstring(1, 8);
            if (!header.Equals("Dato og "))
                throw new FileTypeException("Ikke Nordea standard format");
            return result;
        }

        public override bool Map(string linje, TransactionLine trans, int linjeNo)
        {
            var felter = linje.SafeSplitToArray('|');
            if ((felter.Length == 15) && (!(felter[1].Equals("Bogføringsdato"))) && BankKontoNr.Equals(felter[5]))
            {
                trans.BankRegNr = BankRegNr;
                trans.BankkontoNr = felter[5];
                trans.Valutakode = felter[6];
                // Booking and value date both come from field 1 in yyyy.MM.dd form.
                trans.BogfDato = felter[1].ToDateTime("yyyy.MM.dd");
                trans.ValorDato = felter[1].ToDateTime("yyyy.MM.dd");
                trans.Tekst = felter[3];
                // Field 0 goes to both EkstraTekst and Afsender.
                trans.EkstraTekst = felter[0];
                var belob = felter[4].ToDecimal(1);
                trans.Belob = belob;
                var wsaldo = felter[13];
                // A balance wrapped in quotes with a trailing comma is unwrapped first:
                // "1.234,50", has 11 characters, so the substring from 1 with length 8 gives
                // 1.234,50.
                if (wsaldo.StartsWith("\"") && wsaldo.EndsWith("\","))
                    wsaldo = wsaldo.SafeSubstring(1, wsaldo.Length - 3);
                trans.Saldo = wsaldo.ToDecimal(1);
                trans.Afsender = felter[0];
                return true;
            }
            return false;
        }

        #region IBankFileType Members

        public FileBankType TestBankFileType(List<string> fileData, string fileName = "")
        {
            var header = fileData[0].SafeSubstring(1, 8);
            if (!header.Equals("Dato og "))
                return FileBankType.Ukendt;

            return FileBankType.NordeaStandardFil;
        }

        #endregion
    }
}
