/*
 * Exercises the bank file reading path end to end. Most tests write sample records to a temporary
 * file in code page 1252; the XML test passes XML text directly. They then check that FindBankType
 * recognises the format from the content alone, run BankFileReader.Execute, and inspect the
 * accounts, transaction lines and info messages it returns. The Fixed, Fields and Quoted helpers
 * build fixed-width, delimited and fully quoted records, so each layout's column positions stay
 * visible in the test data. The constructor sets the Danish culture and registers code-page
 * encodings, which the comma-decimal amounts and WriteFile rely on.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BankFileParser.Enums;
using BankFileParser.Extensions;
using BankFileParser.Models;
using Xunit;

namespace BankFileParser.Tests {
    public class BankFileReaderTests {
        /// <summary>
        /// xUnit creates a new instance for every test, so this setup runs before each one.
        /// </summary>
        public BankFileReaderTests() {
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("da-DK");
            // On .NET Core, Encoding.GetEncoding(1252) in WriteFile throws unless the code-pages
            // provider is registered first.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        private static string WriteFile(string extension, params string[] lines) {
            // A GUID name gives every call its own file, so theory cases running side by side
            // never share a path.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
            // Lines are joined with CRLF and no trailing newline. Code page 1252 stores letters
            // such as ø and æ as single bytes.
            File.WriteAllText(path, string.Join("\r\n", lines), Encoding.GetEncoding(1252));
            return path;
        }

        /// <summary>
        /// A fixed-width record: each text is written at its position in a line of spaces.
        /// </summary>
        private static string Fixed(int length, params object[] positionsAndTexts) {
            // The line starts as all spaces, so unset columns stay blank, and positions are
            // zero-based.
            var line = new StringBuilder(new string(' ', length));
            for (var i = 0; i < positionsAndTexts.Length; i += 2) {
                var text = (string)positionsAndTexts[i + 1];
                // Remove followed by Insert overwrites exactly text.Length characters, so the line
                // keeps its length. For example, Fixed(10, 2, "ab") gives "  ab      ". A text
                // running past the end of the line makes Remove throw.
                line.Remove((int)positionsAndTexts[i], text.Length).Insert((int)positionsAndTexts[i], text);
            }
            return line.ToString();
        }

        /// <summary>
        /// A delimited record with count fields; the given fields are set, the others are "x".
        /// </summary>
        private static string Fields(string delimiter, int count, params object[] indexesAndTexts) {
            // For example, Fields(";", 3, 1, "a") gives "x;a;x".
            var fields = Enumerable.Repeat("x", count).ToArray();
            for (var i = 0; i < indexesAndTexts.Length; i += 2) fields[(int)indexesAndTexts[i]] = (string)indexesAndTexts[i + 1];
            return string.Join(delimiter, fields);
        }

        /// <summary>
        /// Every field is wrapped in double quotes and joined by commas, so {"a","b"} becomes
        /// "a","b" with its quotes.
        /// </summary>
        private static string Quoted(string[] fields) => "\"" + string.Join("\",\"", fields) + "\"";

        /// <summary>
        /// Each case holds the format FindBankType must report, the file lines, and the expected
        /// reg nr, account nr and text. Every case encodes the same transaction: 31 January 2024,
        /// amount -1234.56, text "Husleje januar", and in most cases a balance of 10000. The amount
        /// is written as "-1.234,56", "-1234.56" or "-123456", depending on whether the format
        /// carries decimals or a whole number of hundredths.
        /// </summary>
        public static IEnumerable<object[]> TextFormats() {
            yield return new object[] { FileBankType.BankDataCsv7Fil, new[] {
                "\"-----  Bankdata CSV udgave 7 -----\"",
                "\"ED010103000011\";\"x\";\"x\";\"K12340001234567\";\"31-01-2024\";\"x\";\"Husleje januar\";\"DKK\";\"-1.234,56\";\"x\";\"10.000,00\"" },
                "1234", "0001234567", "Husleje januar" };
            yield return new object[] { FileBankType.BankDataFil, new[] {
                "\"ED000000000003\";\"x\"",
                Fields(";", 22, 0, "\"ED010103000003\"", 2, "20240131", 3, "-000000123456", 5, "K12340001234567", 7, "000001000000", 8, "Husleje januar", 21, "DKK") },
                "1234", "0001234567", "Husleje januar" };
            // For both Danske Bank formats, the expected reg nr is the fixed text
            // "BRNA_DK_DanskeBankErhverv" and the whole "4001234567" is the account number.
            yield return new object[] { FileBankType.DanskeBankPtoFil, new[] {
                "\"CMKV\",\"240131120000\",\"123\",\"4001234567\",\"310124\",\"310124\",\"-1234.56\",\"Husleje januar\",\"1000000\"" },
                "BRNA_DK_DanskeBankErhverv", "4001234567", "Husleje januar" };
            yield return new object[] { FileBankType.DanskeBankPtxFil, new[] {
                "\"CMKXKSX\",\"240131120000\",\"55\",\"4001234567\",\"310124\",\"310124\",\"DKK\",\"-123456\",\"DKK\",\"-123456\",\"Husleje januar\",\"T\",\"0\",\"1000000\",\"Ekstra 1\"" },
                "BRNA_DK_DanskeBankErhverv", "4001234567", "Husleje januar" };
            // Formats with no account columns are expected to leave reg nr and account nr null.
            yield return new object[] { FileBankType.DanskeBankStandardFil, new[] {
                "\"Bogført dato\";\"Rentedato\";\"Tekst\";\"Status\";\"Beløb\";\"Saldo\";\"Afstemt\";\"Bemærkning\"",
                "\"31.01.2024\";\"31.01.2024\";\"Husleje januar\";\"Udført\";\"-123456\";\"1000000\";\"Nej\";\"note\"" },
                null, null, "Husleje januar" };
            yield return new object[] { FileBankType.NykreditCsvFil, new[] {
                "Dato;Tekst;Rente fra;Beløb;Saldo", "31.01.2024;Husleje januar;31.01.2024;-1.234,56;10.000,00" },
                null, null, "Husleje januar" };
            yield return new object[] { FileBankType.SdcCsvFil, new[] { "31-01-2024;Husleje januar;-123456;1000000;DKK" },
                null, null, "Husleje januar" };
            yield return new object[] { FileBankType.SdcCsvV2Fil, new[] { "31-01-2024;Husleje januar;-123456;1000000;DKK;Lang 1;Lang 2" },
                null, null, "Husleje januar" };
            yield return new object[] { FileBankType.SdcCsvPosteringsDetaljerFil, new[] {
                Fields(";", 13, 0, "Husleje januar", 3, "1234 0001234567", 4, "-123456", 8, "2024-01-31") },
                "1234", "0001234567", "Husleje januar" };
            yield return new object[] { FileBankType.SebCsvFil, new[] {
                "BIC-kode;Kontonr;Valuta;Bogføringsdato;Valørdato;Beløb;Tekst;InterneNoter;Eksternebemærkninger;Afsendernavn",
                "ESSEDKKK;12340001234567;DKK;2024-01-31;2024-01-31;-1234,56;Husleje januar;intern;ekstern;Afsender" },
                "1234", "0001234567", "Husleje januar" };
            // The Nordea PSD2 record has 38 quoted fields, and the unset ones hold "e". Sign and
            // amount are separate fields (index 9 "-" and index 10 "123456"), and so are the
            // balance sign and value (indexes 36 and 37).
            var psd2 = Enumerable.Repeat("e", 38).ToArray();
            psd2[0] = "NDEADKKK"; psd2[1] = "1234"; psd2[2] = "0001234567"; psd2[3] = "DKK"; psd2[5] = "L1"; psd2[6] = "20240131";
            psd2[9] = "-"; psd2[10] = "123456"; psd2[12] = "77"; psd2[13] = "Overførsel"; psd2[17] = "Husleje januar"; psd2[36] = "+"; psd2[37] = "1000000";
            yield return new object[] { FileBankType.NordeaPsd2Fil, new[] { Quoted(psd2) }, "1234", "0001234567", "Husleje januar" };
            // The same record followed by a trailing "Slut" line must still give exactly one
            // transaction and no error.
            yield return new object[] { FileBankType.NordeaPsd2Fil, new[] { Quoted(psd2), "\"Slut\"" }, "1234", "0001234567", "Husleje januar" };
            // Jyske Bank records carry their code at column 9. The "D" at column 45 of the "20"
            // record makes the amount negative, and the blank at column 38 of the "90" record
            // leaves the balance positive. Amounts are 18 digits counted in hundredths.
            yield return new object[] { FileBankType.JyskeBankFil, new[] {
                Fixed(30, 0, "00000000100102", 14, "0000000000000042"),
                Fixed(60, 9, "10", 11, "1234", 15, "0001234567", 47, "0000001"),
                Fixed(81, 9, "20", 11, "20240131", 27, "000000000000123456", 45, "D", 46, "Husleje januar"),
                Fixed(40, 9, "90", 20, "000000000001000000", 38, " "),
                Fixed(20, 9, "99") },
                "1234", "0001234567", "Husleje januar" };
            // SDC fixed records carry their code at column 0, and each sign sits right after its
            // amount: "-" at 49 follows the amount, "+" at 65 follows the balance.
            yield return new object[] { FileBankType.SdcFil, new[] {
                Fixed(116, 0, "02"),
                Fixed(40, 0, "11", 25, "1234", 30, "0001234567"),
                Fixed(172, 0, "25", 14, "2024-01-31", 34, "000000000123456", 49, "-", 50, "000000001000000", 65, "+", 66, "DKK", 77, "Husleje januar", 170, "00"),
                Fixed(10, 0, "89") },
                "1234", "0001234567", "Husleje januar" };
            // SdcDat differs from SdcFil in a 115-character first record and in the reg nr at
            // column 21 with a seven-digit account at 25. That account number is expected back
            // unpadded as "1234567".
            yield return new object[] { FileBankType.SdcDatFil, new[] {
                Fixed(115, 0, "02"),
                Fixed(40, 0, "11", 21, "1234", 25, "1234567"),
                Fixed(172, 0, "25", 14, "2024-01-31", 34, "000000000123456", 49, "-", 50, "000000001000000", 65, "+", 66, "DKK", 77, "Husleje januar", 170, "00"),
                Fixed(10, 0, "89") },
                "1234", "1234567", "Husleje januar" };
        }

        /// <summary>
        /// Every case is written with a .txt extension, so detection has to come from the content.
        /// Any reader messages are joined into the failure text to show why a case failed.
        /// </summary>
        [Theory]
        [MemberData(nameof(TextFormats))]
        public void ReadsEachTextFormatFoundByItsContent(FileBankType type, string[] lines, string regNr, string kontoNr, string tekst) {
            var path = WriteFile(".txt", lines);
            Assert.Equal(type, new FindBankType().Parse(path));

            var result = new BankFileReader(path).Execute();

            Assert.False(result.InfoMessages.HasError(), string.Join("; ", result.InfoMessages.Select(m => m.Title + ": " + m.Message)));
            var account = Assert.Single(result.Accounts);
            var line = Assert.Single(account.Poster);
            Assert.Equal(regNr, line.BankRegNr);
            Assert.Equal(kontoNr, line.BankkontoNr);
            Assert.Equal(new DateTime(2024, 1, 31), line.BogfDato);
            Assert.Equal(-1234.56m, line.Belob);
            Assert.Equal(tekst, line.Tekst.Trim());
            // Saldo is not compared for these two formats.
            if (type != FileBankType.SdcCsvPosteringsDetaljerFil && type != FileBankType.SebCsvFil) Assert.Equal(10000m, line.Saldo);
        }

        [Fact]
        public void NordeaStandardTakesTheRowsOfTheGivenAccountOnly() {
            // Only the first two header names are real; the other thirteen are placeholders.
            var header = Quoted(Enumerable.Range(0, 15).Select(i => i == 0 ? "Dato og tid" : i == 1 ? "Bogføringsdato" : "h" + i).ToArray());
            var row = Quoted(new[] { "Afsender", "2024.01.31", "x", "Husleje januar", "-1.234,56", "0001234567", "DKK", "x", "x", "x", "x", "x", "x", "10.000,00", "x" });
            // The second row is a copy for another account, which the reader must drop.
            var other = row.Replace("0001234567", "0009999999");
            var path = WriteFile(".csv", header, row, other);
            Assert.Equal(FileBankType.NordeaStandardFil, new FindBankType().Parse(path));

            // With reg nr 1234 and account 1234567, only the row whose account column is
            // "0001234567" is kept. That shows the account number matches after zero padding.
            var result = new BankFileReader(FileBankType.NordeaStandardFil, path) { BankRegNr = "1234", BankKontoNr = "1234567" }.Execute();

            var line = Assert.Single(Assert.Single(result.Accounts).Poster);
            Assert.Equal("1234", line.BankRegNr);
            Assert.Equal(-1234.56m, line.Belob);
            Assert.Equal(10000m, line.Saldo);
        }

        [Fact]
        public void AccountsComeFromTheReaderAndNewestFirstFilesAreTurned() {
            // The rows are newest first: 2 February comes before 31 January.
            var path = WriteFile(".csv", "Dato;Tekst;Rente fra;Beløb;Saldo", "02.02.2024;Februar;02.02.2024;-10,00;90,00", "31.01.2024;Januar;31.01.2024;100,00;100,00");

            var result = new BankFileReader(FileBankType.NykreditCsvFil, path) { BankRegNr = "12", BankKontoNr = "345" }.Execute();

            var account = Assert.Single(result.Accounts);
            // Numbers set on the reader are padded with zeros: "12" becomes "0012" and "345"
            // becomes "0000000345".
            Assert.Equal("0012", account.BankCode);
            Assert.Equal("0000000345", account.AccountNumber);
            // The lines come out in date order, the reverse of the file.
            Assert.Equal(new[] { "Januar", "Februar" }, account.Poster.Select(p => p.Tekst));
        }

        [Fact]
        public void LinesAreGroupedByTheirAccounts() {
            // The field after "K" holds a four-digit reg nr followed by a ten-digit account.
            var line = "\"ED010103000011\";\"x\";\"x\";\"K{0}\";\"31-01-2024\";\"x\";\"Tekst\";\"DKK\";\"1,00\";\"x\";\"1,00\"";
            // The two lines for 1234/0001234567 are separated by a line for another account.
            var path = WriteFile(".txt", "\"-----\"", string.Format(line, "12340001234567"), string.Format(line, "56780007654321"), string.Format(line, "12340001234567"));

            var result = new BankFileReader(path).Execute();

            // Accounts are listed in order of first appearance, and the non-adjacent lines of one
            // account are merged under it.
            Assert.Equal(new[] { "0001234567", "0007654321" }, result.Accounts.Select(a => a.AccountNumber));
            Assert.Equal(2, result.Accounts[0].Poster.Count);
            Assert.True(result.MultipleAccounts);
        }

        [Fact]
        public void JyskeBankRecordsAddTextAndRateToTheirTransaction() {
            // The "21" records after a "20" transaction add to that transaction. The sub-code at
            // column 11 chooses long text (00010), sender (00030) or rate plus currency (00040).
            // The transaction has no "D", so its amount is positive, while the "D" at column 38 of
            // the "90" record makes the balance negative.
            var path = WriteFile(".txt",
                Fixed(30, 0, "00000000100100"),
                Fixed(60, 9, "10", 11, "1234", 15, "0001234567"),
                Fixed(81, 9, "20", 11, "20240131", 27, "000000000000123456", 46, "Indbetaling"),
                Fixed(121, 9, "21", 11, "00010", 16, "Lang 1", 51, "Lang 2", 86, "Lang 3"),
                Fixed(121, 9, "21", 11, "00030", 16, "Afsender 1", 51, "Afsender 2", 86, "Afsender 3"),
                Fixed(40, 9, "21", 11, "00040", 16, "000000000745120000", 34, "EUR"),
                Fixed(40, 9, "90", 20, "000000000001000000", 38, "D"));

            var line = Assert.Single(Assert.Single(new BankFileReader(path).Execute().Accounts).Poster);

            Assert.Equal(1234.56m, line.Belob);
            Assert.Equal(-10000m, line.Saldo);
            // The digits "000000000745120000" are expected to scale down by one million, to
            // 745.12.
            Assert.Equal(745.12m, line.Kurs);
            Assert.Equal("EUR", line.Valutakode);
            // The three 35-character parts are joined with Environment.NewLine. Each part is
            // trimmed because it keeps its fixed-width padding.
            Assert.Equal(new[] { "Lang 1", "Lang 2", "Lang 3" }, line.LangTekst.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Select(s => s.Trim()));
            Assert.Equal(new[] { "Afsender 1", "Afsender 2", "Afsender 3" }, line.Afsender.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Select(s => s.Trim()));
        }

        [Theory]
        [InlineData("DK5012340001234567", "1234", "0001234567")]
        [InlineData("GB29NWBK60161331926819", "601613", "31926819")]
        public void XmlTurnedByXsltIsReadAsGeneralXml(string iban, string bankCode, string accountNumber) {
            var xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Accounts><Account><EndDate>2024-01-31T00:00:00</EndDate>"
                      + "<IBAN>" + iban + "</IBAN><Name>Drift</Name><Currency>DKK</Currency><Balance>10000.00</Balance>"
                      + "<Transaction><Id>7</Id><Date>2024-01-31</Date><CreationDate>2024-01-30</CreationDate><Text>Husleje januar</Text>"
                      + "<Amount>-1234.56</Amount><Type>T</Type><Currency>DKK</Currency><State>Booked</State><AccountBalance>10000.00</AccountBalance>"
                      + "<ExtraData>ekstra</ExtraData><NagId>1</NagId></Transaction></Account></Accounts>";

            // For XmlConvertedByXsl, the second argument is the XML text itself, not a path.
            var result = new BankFileReader(FileBankType.XmlConvertedByXsl, xml).Execute();

            Assert.False(result.InfoMessages.HasError(), string.Join("; ", result.InfoMessages.Select(m => m.Message)));
            var account = Assert.Single(result.Accounts);
            Assert.Equal(bankCode, account.BankCode);
            Assert.Equal(accountNumber, account.AccountNumber);
            var line = Assert.Single(account.Poster);
            // ValorDato is taken from CreationDate (30 January), not Date, and the transaction Id
            // goes to KtoPstLbNr.
            Assert.Equal(new DateTime(2024, 1, 30), line.ValorDato);
            Assert.Equal(-1234.56m, line.Belob);
            Assert.Equal("7", line.KtoPstLbNr);
        }

        [Fact]
        public void EachParsedIbanKeepsItsOwnParts() {
            // One parser instance is reused, and the first result must not change when the second
            // IBAN is parsed.
            var parser = new IBanParser();
            var first = parser.ParseString("DK5012340001234567");
            parser.ParseString("DK5056780007654321");

            Assert.Equal("1234 0001234567", first.BankCode + " " + first.AccountNumber);
        }

        [Fact]
        public void DanskeBankXlsxRowsTakeNoAmountAsTheirCurrency() {
            var line = new TransactionLine();

            // Map takes one pipe-joined row and a line number and returns true on success. The row
            // has no currency column, yet Valutakode must come out as "DKK".
            Assert.True(new BankFileFormats.DanskeBankXlsxFil().Map("2024-01-31|Kategori|Under|0001234567|Husleje|Ekstra|Status|-123,45|1000|Afstemt", line, 1));

            Assert.Equal("DKK", line.Valutakode);
        }

        [Fact]
        public void SdcCsvV3IsReadAsUtf8WithSenderAndVoucher() {
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            // The file is written in UTF-8, not 1252, so æøå read back correctly only if this
            // format is decoded as UTF-8.
            File.WriteAllText(path, "31-01-2024;Husleje æøå;-123456;DKK;REF1;Afsender;B42\r\n", Encoding.UTF8);

            var line = Assert.Single(Assert.Single(new BankFileReader(FileBankType.SdcCsvV3Fil, path).Execute().Accounts).Poster);

            Assert.Equal("Husleje æøå", line.Tekst);
            Assert.Equal(-1234.56m, line.Belob);
            Assert.Equal("DKK", line.Valutakode);
            // The sixth and seventh fields (sender and voucher) are joined by NewLine into
            // LangTekst, while "REF1" is not included.
            Assert.Equal("Afsender" + Environment.NewLine + "B42", line.LangTekst);
        }

        [Fact]
        public void RejectedLinesAndFilesBecomeErrors() {
            // The second line has the impossible date 32-01-2024.
            var path = WriteFile(".csv", "31-01-2024;Husleje;-123456;1000000;DKK", "32-01-2024;Forkert;-100;0;DKK", "01-02-2024;Februar;-100;0;DKK");
            var result = new BankFileReader(path).Execute();
            Assert.Equal(new[] { "Husleje", "Februar" }, Assert.Single(result.Accounts).Poster.Select(p => p.Tekst));
            // The bad line is skipped, the lines on either side are kept, and the error title
            // names its one-based line number.
            Assert.Equal("Indlæsning af transaktion, linje 2", Assert.Single(result.InfoMessages, m => m.InfoType == FileInfoMessageType.ImtError).Title);

            // Forcing Nykredit onto this SDC-shaped file gives no accounts and exactly one
            // message.
            var wrongType = new BankFileReader(FileBankType.NykreditCsvFil, path).Execute();
            Assert.Empty(wrongType.Accounts);
            Assert.Equal("Læsning af bankfil", Assert.Single(wrongType.InfoMessages).Title);

            Assert.Equal(FileBankType.Ukendt, new FindBankType().Parse(WriteFile(".txt", "hverken det ene eller det andet")));
            // InternalAccount makes Execute() throw, but Execute(true) returns an empty account
            // list instead.
            Assert.Throws<InvalidOperationException>(() => new BankFileReader(FileBankType.InternalAccount, path).Execute());
            Assert.Empty(new BankFileReader(FileBankType.InternalAccount, path).Execute(true).Accounts);
        }

        [Fact]
        public void EveryNameOfAMemberHasItsText() {
            // The text is checked both through the extension call and through the direct static
            // call on FileStringEnum; the expected texts do not follow the member names.
            Assert.Equal("Generel Xml", FileBankType.XlsAmpelX.GetStringValue());
            Assert.Equal("Internal account", Extensions.FileStringEnum.GetStringValue(FileBankType.DsBoligApi));
        }
    }
}
