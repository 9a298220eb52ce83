/*
 * Reads semicolon-separated posting-detail lines, turning each line with exactly 13 fields into
 * one transaction and skipping all others. TestFil and TestBankFileType run the same check on the
 * first line: the field count, and whether field 8 converts as a yyyy-MM-dd date. Map fills in the
 * transaction, using the registration and account numbers from the file when present and the
 * configured ones otherwise.
 */
using System.Collections.Generic;
using BankFileParser.Enums;
using BankFileParser.Interfaces;
using BankFileParser.Models;
using BankFileParser.Extensions;

namespace BankFileParser.BankFileFormats
{
    /// <summary>
    /// Exactly 13 semicolon fields. Field 3 may hold "reg account" separated by a single space.
    /// </summary>
    public class SdcCsvPosteringsDetaljerFil : BankFile, IBankFileType
    {
        public override string GetCaption()
        {
            return "Sdc Detaljer CSV";
        }

        public override bool TestFil()
        {
            var result = base.TestFil();
            // The first line must itself be a data row, since field 8 has to hold a date, so a
            // file with a header line fails this check.
            var felter = FilIndhold[0].SafeSplitToArray(';');
            if (felter.Length != 13)
                throw new FileTypeException("Ikke Sdc Detaljer CSV format");
            try
            {
                felter[8].ToDateTime("yyyy-MM-dd");
            }
            catch
            {
                // A bad date gives false here, while a wrong field count throws FileTypeException.
                return false;
            }
            return result;
        }

        public override bool Map(string linje, TransactionLine trans, int linjeNo)
        {
            var felter = linje.SafeSplitToArray(';');

            if (felter.Length == 13)
            {
                var regOgKontoNr = felter[3];
                if (!string.IsNullOrWhiteSpace(regOgKontoNr))
                {
                    var regOgKonto = regOgKontoNr.Split(' ');
                    // Split uses single spaces, so "1234  5678" with two spaces gives three parts
                    // and falls through to the configured values.
                    if (regOgKonto.Length == 2)
                    {
                        trans.BankRegNr = regOgKonto[0];
                        trans.BankkontoNr = regOgKonto[1];
                    }
                }
                // When field 3 does not split into exactly two parts, the configured registration
                // and account number are used instead.
                if (string.IsNullOrWhiteSpace(trans.BankRegNr))
                {
                    trans.BankRegNr = BankRegNr;
                    trans.BankkontoNr = BankKontoNr;
                }
                trans.Tekst = felter[0];
                var belob = felter[4].ToDecimal(100);
                trans.Belob = belob;
                // Both dates come from field 8, because this layout carries no separate value
                // date.
                trans.ValorDato = felter[8].ToDateTime("yyyy-MM-dd");
                trans.BogfDato = felter[8].ToDateTime("yyyy-MM-dd");
                return true;
            }
            return false;
        }

        #region IBankFileType Members

        public FileBankType TestBankFileType(List<string> fileData, string fileName = "")
        {
            var felter = fileData[0].SafeSplitToArray(';');
            if (felter.Length != 13)
                return FileBankType.Ukendt;
            try
            {
                felter[8].ToDateTime("yyyy-MM-dd");
            }
            catch
            {
                return FileBankType.Ukendt;
            }
            return FileBankType.SdcCsvPosteringsDetaljerFil;
        }

        #endregion
    }
}
