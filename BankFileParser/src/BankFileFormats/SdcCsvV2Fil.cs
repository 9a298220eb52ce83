/*
 * Maps a semicolon-separated export without a header row, with seven fields per line: date, text,
 * amount, balance, currency and two free-text fields. It is recognised by the first line having
 * exactly seven fields, a dd-MM-yyyy date first and a balance in field 3 that ToDecimal accepts.
 */
using System;
using System.Collections.Generic;
using BankFileParser.Enums;
using BankFileParser.Extensions;
using BankFileParser.Interfaces;
using BankFileParser.Models;

namespace BankFileParser.BankFileFormats
{
    public class SdcCsvV2Fil : BankFile, IBankFileType
    {
        public override string GetCaption()
        {
            return "Sdc CSV V2";
        }

        public override bool TestFil()
        {
            var result = base.TestFil();
            var felter = FilIndhold[0].SafeSplitToArray(';');
            // A wrong field count throws FileTypeException, while a date or balance that fails to
            // convert only makes TestFil return false.
            if (felter.Length != 7)
                throw new FileTypeException("Ikke Sdc CSV V2 format");
            try
            {
                felter[0].ToDateTime("dd-MM-yyyy");
                felter[3].ToDecimal(100);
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

            // Only seven-field lines are mapped, so a five-field line of the kind SdcCsvFil reads
            // returns false here.
            if (felter.Length == 7 )
            {
                trans.BankRegNr = BankRegNr;
                trans.BankkontoNr = BankKontoNr;
                trans.Valutakode = felter[4];
                trans.BogfDato = felter[0].ToDateTime("dd-MM-yyyy");
                trans.ValorDato = trans.BogfDato;
                trans.Tekst = felter[1];
                var belob = felter[2].ToDecimal(100);
                trans.Belob = belob;
                trans.Saldo = felter[3].ToDecimal(100);
                // Fields 5 and 6 are joined on two lines into LangTekst.
                trans.LangTekst = felter[5] + Environment.NewLine + felter[6];
                return true;
            }
            return false;
        }

        #region IBankFileType Members

        public FileBankType TestBankFileType(List<string> fileData, string fileName = "")
        {
            var felter = fileData[0].SafeSplitToArray(';');
            if (felter.Length != 7)
                return FileBankType.Ukendt;
            try
            {
                felter[0].ToDateTime("dd-MM-yyyy");
                felter[3].ToDecimal(100);
            }
            catch
            {
                return FileBankType.Ukendt;
            }
            return FileBankType.SdcCsvV2Fil;
        }

        #endregion
    }
}
