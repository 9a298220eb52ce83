/*
 * Parses a fixed-width SDC record file in which the first two characters of each line give the
 * record type. Map is called line by line and keeps state between calls: a type 11 record stores
 * the registration and trimmed account number, and each following type 25 record becomes a
 * TransactionLine carrying them, so an 11 record must come before the postings it belongs to.
 * Every other record type returns false and produces no transaction. TestBankFileType tells this
 * layout apart from SdcFil by requiring a space in columns 30 to 39 of the second line.
 */
using System.Collections.Generic;
using System.Linq;
using BankFileParser.Enums;
using BankFileParser.Extensions;
using BankFileParser.Interfaces;
using BankFileParser.Models;

namespace BankFileParser.BankFileFormats
{
    // Format for Sdc dat.
    // Used by all banks (not kreditFlex) that uses Sdc for import

    public class SdcDatFil : BankFile, IBankFileType
    {

        public SdcDatFil()
        {
            SortOrder = Sort.Normal;
        }

        public override string GetCaption()
        {
            return "SDC Dat";
        }

        public override bool TestFil()
        {
            var filOk = base.TestFil();

            var linje = FilIndhold[0];
            // Throws only when the first line neither starts with "02" nor is 116 characters long;
            // either condition alone lets the file pass.
            if (!linje.SafeSubstring(0, 2).Equals("02") && linje.Length != 116)
            {
                throw new FileTypeException($"Ikke SDC Dat format");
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
                    // In this layout the account number starts at offset 25 and is trimmed, unlike
                    // SdcFil, which reads it untrimmed at offset 30.
                    RegNr = linje.SafeSubstring(21, 4);
                    KontoNr = linje.SafeSubstring(25, 10).Trim();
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
            // The amount's sign is a separate character at offset 49, directly after the
            // 15-character amount; the balance at offset 50 follows the same pattern, with its
            // sign at 65.
            trans.Belob = linje.SafeSubstring(34, 15).ToDecimal(100);
            if (linje.SafeSubstring(49, 1) == "-")
                trans.Belob = -trans.Belob;

            trans.Valutakode = linje.SafeSubstring(66, 3);

            trans.EkstraTekst = "";
            // A two-digit count at offset 170 gives the number of 35-character extra texts that
            // follow from offset 172; with a count of 2 the texts are read at 172 and 207, and
            // each one ends in CRLF.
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

            if (linje.SafeSubstring(0, 2).Equals("02"))
            {
                // A start record of either 115 or 116 characters is accepted before the second
                // line is examined.
                if (linje.Length == 115 || linje.Length == 116)
                {
                    linje = fileData[1];
                    // Check at 30-40 er tom
                    if (!linje.SafeSubstring(30, 10).Contains(" "))
                        return FileBankType.Ukendt;

                    return FileBankType.SdcDatFil;
                }
            }

            return FileBankType.Ukendt;
        }
    }
}
