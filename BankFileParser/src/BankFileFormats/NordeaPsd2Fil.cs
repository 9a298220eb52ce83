/*
 * Maps a pipe-separated export in which every transaction line has "UNIBDK" or "NDEADK" after one
 * leading character, and those same six characters identify the format in TestFil and
 * TestBankFileType. Map reads account, currency, dates, text, type and amount from fixed field
 * positions. It gathers up to six free-text fields into EkstraTekst and sets the balance with its
 * sign taken from a separate field.
 */
using System;
using System.Collections.Generic;
using BankFileParser.Enums;
using BankFileParser.Interfaces;
using BankFileParser.Models;
using BankFileParser.Extensions;
using System.Text;

namespace BankFileParser.BankFileFormats
{
    public class NordeaPsd2Fil : BankFile, IBankFileType
    {
        public NordeaPsd2Fil() { SortOrder = Sort.Reversed; }

        public override string GetCaption()
        {
            return "Nordea - PSD2";
        }

        public override bool TestFil()
        {
            var result = base.TestFil();
            var header = FilIndhold[0].SafeSubstring(1, 6);
            if (!header.Equals("UNIBDK") && !header.Equals("NDEADK"))
                throw new FileTypeException("Ikke Nordea PSD2 format");
            return result;
        }

        public override bool Map(string linje, TransactionLine trans, int linjeNo)
        {
            var headertype = linje.SafeSubstring(1, 6);


            // Lines with any other prefix are not filled in and return false.
            if (headertype.Equals("UNIBDK") || headertype.Equals("NDEADK"))
            {
                var felter = linje.SafeSplitToArray('|');

                // Each transaction line overwrites FilInformation.Leverancenr with its field 5, so
                // the value from the last line read remains.
                FilInformation.Leverancenr = felter[5];
                trans.BankRegNr = felter[1];
                trans.BankkontoNr = felter[2];
                trans.KtoPstLbNr = felter[12];
                trans.Valutakode = felter[3];
                trans.BogfDato = felter[6].ToDateTime("yyyyMMdd");
                trans.ValorDato = felter[6].ToDateTime("yyyyMMdd");
                trans.Tekst = felter[17];
                trans.Type = felter[13];
                var belob = felter[10].ToDecimal();
                // The sign is carried in field 9, apart from the value in field 10; only "-" makes
                // the amount negative.
                if (felter[9].Equals("-"))
                    trans.Belob = -belob;
                else
                {
                    trans.Belob = belob;
                }
                var wfri = new StringBuilder("");

                // Reads fields 19, 21, 23, 25, 27 and 29, one per line, skipping blank ones.
                for (var i = 0; i <= 5; ++i)
                {
                    if (!string.IsNullOrWhiteSpace(felter[19 + (i*2)]))
                        wfri.AppendLine(felter[19 + (i*2)]);
                }

                // The balance works the same way: field 36 holds the sign and field 37 the value.
                if (felter[36].Equals("-"))
                    trans.Saldo = -(felter[37].ToDecimal());
                else
                {
                    trans.Saldo = felter[37].ToDecimal();
                }
                trans.EkstraTekst = wfri.ToString();
                return true;
            }
            return false;
        }


        #region IBankFileType Members

        public FileBankType TestBankFileType(List<string> fileData, string fileName = "")
        {
            var header = fileData[0].SafeSubstring(1, 6);
            if (!header.Equals("UNIBDK") && !header.Equals("NDEADK"))
                return FileBankType.Ukendt;

            return FileBankType.NordeaPsd2Fil;
        }

        #endregion
    }
}
