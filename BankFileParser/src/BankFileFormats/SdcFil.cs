/*
 * Parses the fixed-width SDC record file whose type 11 record holds the registration number at
 * offset 25 and a ten-character account number at offset 30. Map works the same way as in
 * SdcDatFil: a type 11 record stores the account in instance state for the type 25 postings after
 * it, and all other record types return false. TestBankFileType separates this layout from
 * SdcDatFil by applying the opposite test to columns 30 to 39 of the second line.
 */
using System.Collections.Generic;
using System.Linq;
using BankFileParser.Enums;
using BankFileParser.Extensions;
using BankFileParser.Interfaces;
using BankFileParser.Models;

namespace BankFileParser.BankFileFormats
{
    // Format for Sdc.
    // Used by all banks (not kreditFlex) that uses Sdc for import

    public class SdcFil : BankFile, IBankFileType
    {

        public SdcFil()
        {
            SortOrder = Sort.Normal;
        }

        public override string GetCaption()
        {
            return "SDC";
        }

        public override bool TestFil()
        {
            var filOk = base.TestFil();

            var linje = FilIndhold[0];
            // Because of the &&, the exception is raised only when the line both lacks the "02"
            // prefix and is not 116 characters long.
            if (!linje.SafeSubstring(0, 2).Equals("02") && linje.Length != 116)
            {
                throw new FileTypeException($"Ikke SDC format");
            }

            return filOk;
        }

        private string RegNr { get; set; }
        private string KontoNr { get; set; }
        public override bool Map(string linje, TransactionLine trans, int linjeNo)
        {
            var postType = linje.SafeSubstring(0, 2);
            switch (postType)
            {
                case "02": // Start post
                    return false;
                case "11": // Reg, konto
                    RegNr = linje.SafeSubstring(25, 4);
                    // The account number is taken untrimmed, so any padding spaces stay in
                    // BankkontoNr.
                    KontoNr = linje.SafeSubstring(30, 10);
                    return false;
                case "25": // Posteringsart og beløb    
                    break;
                case "89": // Slut
                    return false;
                default:
                    return false;
            }
            trans.BankRegNr = RegNr;
            trans.BankkontoNr = KontoNr;

            trans.BogfDato = linje.SafeSubstring(14, 10).ToDateTime("yyyy-MM-dd");
            trans.ValorDato = linje.SafeSubstring(14, 10).ToDateTime("yyyy-MM-dd");
            trans.Tekst = linje.SafeSubstring(77, 60);
            trans.Belob = linje.SafeSubstring(34, 15).ToDecimal(100);
            // The sign is held in its own character at offset 49, after the 15-character amount at
            // offset 34.
            if (linje.SafeSubstring(49, 1) == "-")
                trans.Belob = -trans.Belob;

            trans.Valutakode = linje.SafeSubstring(66, 3);

            trans.EkstraTekst = "";
            // Extra texts are counted by the two digits at offset 170 and read as 35-character
            // blocks from offset 172; for example, three texts are read at 172, 207 and 242.
            var ekstraTeksterAntal = System.Convert.ToInt32(linje.SafeSubstring(170, 2));
            var ekstraTeksterPosition = 0;
            for (var tekstNo = 1; tekstNo <= ekstraTeksterAntal; tekstNo++)
            {
                trans.EkstraTekst = trans.EkstraTekst + linje.SafeSubstring((172 + ekstraTeksterPosition), 35) + "\r\n";
                ekstraTeksterPosition = ekstraTeksterPosition + 35;
            }

            trans.Saldo = linje.SafeSubstring(50, 15).ToDecimal(100);
            if (linje.SafeSubstring(65, 1) == "-")
                trans.Saldo = -trans.Saldo;

            return true;
        }

        public FileBankType TestBankFileType(List<string> fileData, string fileName = "")
        {
            var linje = fileData[0];

            // Only a 116-character start record qualifies here. A space in columns 30 to 39 of the
            // second line, where this layout keeps the account number, means the file is not this
            // format.
            if (linje.SafeSubstring(0, 2).Equals("02") && linje.Length == 116)
            {
                linje = fileData[1];
                if (linje.SafeSubstring(30, 10).Contains(" "))
                    return FileBankType.Ukendt;

                return FileBankType.SdcFil;
            }
            return FileBankType.Ukendt;
        }
    }
}
