/*
 * Recognises and parses a semicolon-separated SEB export whose header row starts with BIC-kode.
 * TestFil and TestBankFileType inspect only that header, and TestBankFileType also requires
 * exactly ten columns. Map converts each data row whose BIC field starts with ESSE into a
 * TransactionLine, so the header and any other rows are skipped.
 */
using BankFileParser.Enums;
using BankFileParser.Extensions;
using BankFileParser.Interfaces;
using BankFileParser.Models;
using System.Collections.Generic;
using System.Text;

namespace BankFileParser.BankFileFormats
{
    public class SebCsvFil : BankFile, IBankFileType
    {
        private const string FormatString = "SEB CSV";


        public SebCsvFil()
        {
            SortOrder = Sort.Normal;
        }

        public override string GetCaption()
        {
            return FormatString;
        }

        public override bool TestFil()
        {
            var filOk = base.TestFil();

            var splitted = FilIndhold[0].NewSafeSplitToArray(';');
            // Only the first header field is checked here; the ten-column count is checked only in
            // TestBankFileType.
            if (splitted.Length == 0 || !string.Equals(splitted[0], "BIC-kode", System.StringComparison.InvariantCultureIgnoreCase))
            {
                throw new FileTypeException($"Ikke SEB CSV format");
            }

            return filOk;
        }

        public override bool Map(string linje, TransactionLine trans, int linjeNo)
        {
            // Bic-kode;Kontonr;  Valuta;Bogføringsdato;Valørdato;Beløb;Tekst;InterneNoter;Eksternebemærkninger;Afsendernavn
            var splittet = linje.NewSafeSplitToArray(';');
            if (splittet[0].StartsWith("ESSE", System.StringComparison.InvariantCultureIgnoreCase))
            {
                // Rows without a booking date are skipped rather than parsed.
                if (string.IsNullOrWhiteSpace(splittet[3]))
                    return false;

                var kontonr = splittet[1];
                // The combined account field is cut into a four-character registration number and
                // the ten characters after it, so 12345678901234 gives 1234 and 5678901234.
                trans.BankRegNr = kontonr.SafeSubstring(0, 4);
                trans.BankkontoNr = kontonr.SafeSubstring(4, 10);

                trans.Valutakode = splittet[2];
                trans.BogfDato = splittet[3].ToDateTime("yyyy-MM-dd");
                trans.ValorDato = splittet[4].ToDateTime("yyyy-MM-dd");
                var tekst = splittet[6];

                trans.Tekst = tekst;
                // The da-DK culture is passed here; its decimal separator is a comma and its group
                // separator a period.
                var beløb = splittet[5].ToDecimal(new System.Globalization.CultureInfo("da-DK"));

                trans.Belob = beløb;

                // Extra text is built only for rows with at least ten columns; otherwise
                // EkstraTekst is left untouched.
                if (splittet.Length >= 10)
                {
                    var sb = new StringBuilder("");

                    if (!string.IsNullOrWhiteSpace(splittet[7]))
                    {
                        // Internal notes end with a line break, while the external remarks and the
                        // sender name are appended directly after each other with no separator.
                        sb.AppendLine(splittet[7]);
                    }

                    if (!string.IsNullOrWhiteSpace(splittet[8]))
                    {
                        sb.Append(splittet[8]);
                    }

                    if (!string.IsNullOrWhiteSpace(splittet[9]))
                    {
                        sb.Append(splittet[9]);
                    }
                    trans.EkstraTekst = sb.ToString();
                }

                return true;
            }

            return false;
        }

        public FileBankType TestBankFileType(List<string> fileData, string fileName = "")
        {
            // Bic-kode;Kontonr;  Valuta;Bogføringsdato;Valørdato;Beløb;Tekst;InterneNoter;Eksternebemærkninger;Afsendernavn
            var header = fileData[0].NewSafeSplitToArray(';');
            if (header.Length != 10)
                return FileBankType.Ukendt;

            if (!string.Equals(header[0], "BIC-kode", System.StringComparison.InvariantCultureIgnoreCase))
                return FileBankType.Ukendt;

            return FileBankType.SebCsvFil;
            
        }
    }

}
