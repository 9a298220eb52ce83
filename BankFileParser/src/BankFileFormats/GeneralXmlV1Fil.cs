/*
 * Deserializes an XML document of accounts and their transactions, flattens it into pipe-separated
 * text lines and maps those lines to transactions. HentFilIndhold writes one "S|" line per account
 * that has transactions, followed by one "T|" line per transaction. Both kinds of line are led by
 * the bank code and account number that IBanParser takes from the account's IBAN. IndlaesFil fills
 * those lines first and only calls the base load when at least one line was produced. Map turns
 * "T|" lines into transactions and returns false for all others, including the "S|" lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BankFileParser.Enums;
using BankFileParser.Extensions;
using BankFileParser.Interfaces;
using BankFileParser.Models;
using System.Xml.Serialization;

namespace BankFileParser.BankFileFormats
{
    public class GeneralXmlV1Fil : BankFile, IBankFileType
    {
        private const string FormatString = "GeneralXml V1";
        /// <summary>
        /// Used both to write the dates in HentFilIndhold and to parse them in Map, so the two must
        /// stay the same.
        /// </summary>
        private const string DatoFormat = "dd-MM-yyyy HH:mm:ss";
        public GeneralXmlV1Fil() { SortOrder = Sort.Normal; }

        public override string GetCaption()
        {
            return FormatString;
        }

        public override void IndlaesFil(ReadFileResult result)
        {
            HentFilIndhold();
            // A document that yields no lines skips the base load entirely.
            if (!_fileContents.Any()) return;
            base.IndlaesFil(result);
        }

        public void HentFilIndhold()
        {
            _fileContents.Clear();
            // No overrides are added, so the serializer uses the mapping declared on Accounts as
            // it is.
            var overrides = new XmlAttributeOverrides();
            var xs = new XmlSerializer(typeof(Accounts), overrides);
            FilInformation.FileContent.Position = 0;
            // DTDs are refused and no resolver is set, so the reader fetches no external entities.
            var readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            // Any exception while deserializing or flattening is swallowed; lines added before it
            // stay in _fileContents.
            try
            {
                var result = (Accounts)xs.Deserialize(XmlReader.Create(FilInformation.FileContent, readerSettings));
                if (result.Account == null) return;
                foreach (var account in result.Account)
                {
                    // An account without transactions produces no lines at all, not even an "S|"
                    // line.
                    if (account.Transaction == null) continue;

                    var ibanClass = new IBanParser().ParseString(account.IBAN);
                    var sb = new StringBuilder();
                    sb.Append("S|");
                    sb.Append(ibanClass.BankCode);
                    sb.Append('|');
                    sb.Append(ibanClass.AccountNumber);
                    sb.Append('|');
                    sb.Append(account.Balance);
                    sb.Append('|');
                    sb.Append(account.EndDate.ToString());

                    _fileContents.Add(sb.ToString());

                    foreach (var transaction in account.Transaction)
                    {
                        // Field order is 0 "T", 1 bank code, 2 account number, 3 id, 4 date, 5
                        // creation date, 6 text, 7 amount, 8 type, 9 currency, 10 state, 11
                        // account balance, 12 extra data, 13 NagId; Map reads them by these
                        // positions.
                        var sbt = new StringBuilder();
                        sbt.Append("T|");
                        sbt.Append(ibanClass.BankCode);
                        sbt.Append('|');
                        sbt.Append(ibanClass.AccountNumber);
                        sbt.Append('|');
                        sbt.Append(transaction.Id);
                        sbt.Append('|');
                        // Dates are written in DatoFormat with the invariant culture, as Map reads them.
                        sbt.Append(transaction.Date.ToString(DatoFormat, CultureInfo.InvariantCulture));
                        sbt.Append('|');
                        sbt.Append(transaction.CreationDate.ToString(DatoFormat, CultureInfo.InvariantCulture));
                        sbt.Append('|');
                        sbt.Append(transaction.Text);
                        sbt.Append('|');
                        sbt.Append(transaction.Amount);
                        sbt.Append('|');
                        sbt.Append(transaction.Type);
                        sbt.Append('|');
                        sbt.Append(transaction.Currency);
                        sbt.Append('|');
                        sbt.Append(transaction.State);
                        sbt.Append('|');
                        sbt.Append(transaction.AccountBalance);
                        sbt.Append('|');
                        sbt.Append(transaction.ExtraData);
                        sbt.Append('|');
                        sbt.Append(transaction.NagId);
                        _fileContents.Add(sbt.ToString());
                    }
                }
            }
            catch
            {
                // ignore
            }
        }

        public override bool Map(string linje, TransactionLine trans, int linjeNo)
        {
           
            var felter = linje.SafeSplitToArray('|');

            if (felter[0].Equals("T"))
            {
                trans.BankRegNr = felter[1];
                trans.BankkontoNr = felter[2];
                trans.KtoPstLbNr = felter[3];
                // The booking date comes from field 4, the transaction date, and the value date
                // from field 5, the creation date.
                trans.BogfDato = DateTime.ParseExact(felter[4], DatoFormat, CultureInfo.InvariantCulture);
                trans.ValorDato = DateTime.ParseExact(felter[5], DatoFormat, CultureInfo.InvariantCulture);
                trans.Tekst = felter[6];
                var belob = felter[7].ToDecimal(1);
                trans.Belob = belob;
                trans.Type = felter[8];
                trans.Valutakode = felter[9];
                //status
                trans.Saldo = felter[11].ToDecimal(1);
                trans.EkstraTekst = felter[12];

                return true;
            }

            return false;
        }

        public FileBankType TestBankFileType(List<string> fileData, string fileName)
        {
            // Only a file with an .xml extension is examined, and then at most its first three
            // lines are read.
            if(!Path.HasExtension(fileName) || !Path.GetExtension(fileName).Equals(".xml", StringComparison.InvariantCultureIgnoreCase))
                return FileBankType.Ukendt;

            if (fileName == null) return FileBankType.Ukendt;
            using (var sr = new StreamReader(fileName))
            {
                for (int i = 0; i < 3 && !sr.EndOfStream; i++)
                {
                    var line = sr.ReadLine();
                    // Returns as soon as one of those lines contains the marker; a marker further
                    // down the file is not found.
                    if(line != null &&  line.Contains("camt.053.001.02"))
                        return FileBankType.GeneralXmlV1Fil;
                    
                }
            }

            return FileBankType.Ukendt;
        }
    }
}
