/*
 * Tests of bank-file import. The constructor makes a temporary folder, adds two manual accounts
 * and one of type Account, and writes a CSV statement and a camt.053 XML statement. The folder
 * test runs the reader inside a separate AppDomain with its own config file and culture. It then
 * checks the stored transactions, the translated texts, the balance and the LCK_ renaming. The
 * other tests load converter types from DsXsltConverter, and replace an outdated stylesheet with
 * one served once by a local HTTP listener.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BankAfstemning.IndlaesKontoUdtog;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using KonvBririZaToolbox.Db;
using KonvBririZaToolbox.Kode;
using Xunit;

namespace BankAfstemning.Tests
{
    /// <summary>
    /// Bank files in the folder of manual files: a Bankdata CSV file for the manual account Drift and
    /// a camt.053 XML file, converted by its XSLT, for the manual account Byg.
    /// </summary>
    public class BankFilesTests : StandInDatabase
    {
        /// <summary>
        /// The test XML and the stylesheet's c: prefix share this namespace, so the XPath
        /// expressions match the file's elements.
        /// </summary>
        private const string Camt = "urn:iso:std:iso:20022:tech:xsd:camt.053.001.02";

        /// <summary>
        /// Maps each Stmt to an Account with a fixed end date, zero balance and the statement's
        /// IBAN. Each Ntry becomes a Booked Transaction with id 1, carrying the booking date, text,
        /// amount and balance.
        /// </summary>
        private const string Xslt = "<?xml version=\"1.0\"?>\n<xsl:stylesheet version=\"1.0\" xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" xmlns:c=\"" + Camt + "\">" +
            "<xsl:template match=\"/\"><Accounts><xsl:for-each select=\"//c:Stmt\"><Account><EndDate>2024-03-31T00:00:00</EndDate>" +
            "<IBAN><xsl:value-of select=\"c:Acct/c:Id/c:IBAN\"/></IBAN><Name/><Currency>DKK</Currency><Balance>0</Balance>" +
            "<xsl:for-each select=\"c:Ntry\"><Transaction><Id>1</Id><Date><xsl:value-of select=\"c:BookgDt/c:Dt\"/></Date>" +
            "<CreationDate><xsl:value-of select=\"c:BookgDt/c:Dt\"/></CreationDate><Text><xsl:value-of select=\"c:AddtlNtryInf\"/></Text>" +
            "<Amount><xsl:value-of select=\"c:Amt\"/></Amount><Type/><Currency>DKK</Currency><State>Booked</State>" +
            "<AccountBalance><xsl:value-of select=\"c:Bal\"/></AccountBalance><ExtraData/><NagId>0</NagId></Transaction></xsl:for-each>" +
            "</Account></xsl:for-each></Accounts></xsl:template></xsl:stylesheet>";

        /// <summary>
        /// A new folder per test instance, so tests do not see each other's files.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public BankFilesTests()
        {
            Directory.CreateDirectory(_folder);
            // The CSV's account field ends in 1234 and 0001234567, matching Drift. The XML's IBAN
            // ends in 1234 and 0007654321, matching Byg. The expected rows place Drift's line on
            // account 1 and Byg's on account 2.
            Execute(@"insert into DSBankAccount (DSUserId, Id, Name, Type, BankCode, AccountNumber) values
                      (0, '10', 'Drift', 'Manuel', '1234', '0001234567'), (0, '11', 'Byg', 'Manuel', '1234', '0007654321'),
                      (0, 'api', 'Api', 'Account', '1234', '0009999999')");
            // Amounts are in Danish format: "-1.234,56" is stored as −1234.56, and "10.000,00"
            // becomes Drift's AvailableBalance of 10000.
            File.WriteAllText(Path.Combine(_folder, "drift.csv"), "\"-----  Bankdata CSV udgave 7 -----\"\r\n" +
                "\"ED010103000011\";\"x\";\"x\";\"K12340001234567\";\"04-03-2024\";\"x\";\"Netto 1234\";\"DKK\";\"-1.234,56\";\"x\";\"10.000,00\"\r\n");
            File.WriteAllText(Path.Combine(_folder, "byg.xml"), $"<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Document xmlns=\"{Camt}\">\n" +
                "<BkToCstmrStmt><Stmt><Acct><Id><IBAN>DK5012340007654321</IBAN></Id></Acct><Ntry><Amt>250.00</Amt><Bal>750.00</Bal>" +
                "<BookgDt><Dt>2024-03-05</Dt></BookgDt><AddtlNtryInf>HUSL marts</AddtlNtryInf></Ntry></Stmt></BkToCstmrStmt></Document>");
        }

        /// <summary>
        /// Single quotes are doubled for the SQL literal. The version argument lets a test store a
        /// current or an outdated stylesheet.
        /// </summary>
        private void StoreXslt(string version) => Execute(
            $"insert into DsXsltConverter (Program, Name, DisplayName, Settings, DetectString, XsltVersion) values ('Bankafstemning', 'Camt53v2', 'Camt 53 v2', '{Xslt.Replace("'", "''")}', 'camt.053.001.02', '{version}')");

        [Fact]
        public void TheFolder_IsReadIntoTheManualAccounts_WithTranslatedTexts_AndItsFilesAreLocked()
        {
            StoreXslt("1.0.0.0");
            // Neither extra file adds a transaction: the expected rows are one per account. Both
            // files still end with the LCK_ prefix, LCK_gammel.csv under its existing name.
            File.WriteAllText(Path.Combine(_folder, "ukendt.txt"), "ikke en bankfil");
            File.WriteAllText(Path.Combine(_folder, "LCK_gammel.csv"), File.ReadAllText(Path.Combine(_folder, "drift.csv")));

            // As the program, behind the licence check; the usage log goes to this machine.
            var config = Path.GetTempFileName();
            File.WriteAllText(config, "<?xml version=\"1.0\"?><configuration><appSettings><add key=\"ModuleServiceUrl\" value=\"http://127.0.0.1:9/\" /></appSettings></configuration>");
            // ApplicationBase is the test assembly's folder, so the new domain loads the same
            // assemblies, and it reads its settings from the temporary config.
            var domain = AppDomain.CreateDomain("Program", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(BankFilesTests).Assembly.Location), ConfigurationFile = config });
            try
            {
                // The callback runs in the other domain, where statics start empty. The connection
                // string and folder reach it only through SetData and GetData.
                domain.SetData("db", Server.ConnectionString);
                domain.SetData("folder", _folder);
                domain.DoCallBack(ReadFolderAsTheProgram);
            }
            finally
            {
                // Unloaded and deleted in finally, so a failing callback leaves neither the domain
                // nor the config file behind.
                AppDomain.Unload(domain);
                File.Delete(config);
            }

            // The dictionary "husl;Husleje|Netto;Netto indkøb" turns "Netto 1234" into "Netto
            // indkøb 1234" and "HUSL marts" into "Husleje marts"; the latter shows the match
            // ignores case.
            Assert.Equal(new[] { "1 Netto indkøb 1234 -1234.56 2024-03-04", "2 Husleje marts 250.00 2024-03-05" }, BririZaDatabase.GetData(Db.DbConnection,
                "select DSBankAccountId, [Text], Amount, [Date] from DSBankTransaction order by DSBankAccountId",
                r => $"{r.GetInt32(0)} {r.GetString(1)} {r.GetDecimal(2)} {r.GetDateTime(3):yyyy-MM-dd}", true));
            // Ordinal ordering keeps the expected file list independent of culture.
            Assert.Equal(new[] { "LCK_byg.xml", "LCK_drift.csv", "LCK_gammel.csv", "LCK_ukendt.txt" },
                Directory.GetFiles(_folder).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
            Assert.Equal(10000m, Scalar<decimal>("select AvailableBalance from DSBankAccount where Id = '10'"));
        }

        private static void ReadFolderAsTheProgram()
        {
            var culture = CultureInfo.CurrentCulture;
            // en-US for the reader's run in this domain; the previous culture is restored in
            // finally.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            try
            {
                var db = new BririZaDatabase(false) { Connectionstring = (string)AppDomain.CurrentDomain.GetData("db") };
                // Sets every SystemData value the reader's run is given, inside the new domain,
                // including the manual-file folder and the text dictionary.
                SystemData.Instance.ValdafenDb = db;
                SystemData.Instance.BoligKodeList = new Koder(db.Connectionstring);
                SystemData.Instance.ServiceDetaljer = new TalroZa.ServiceDetaljer { ServiceNr = "1", Debitor = "D1" };
                SystemData.Instance.SystemSetting = new SystemSettings
                {
                    PathToManualFiles = (string)AppDomain.CurrentDomain.GetData("folder"), Dictionary = "husl;Husleje|Netto;Netto indkøb"
                };
                var accounts = new BankAccountList(db);
                accounts.GetBankAccounts(null, null, null, null, false, true);

                // The account list is passed in through its GetBankAccountId method.
                new ReadManualFiles(db, accounts.GetBankAccountId).ReadFiles(Translator.Instance);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TheXmlImportTypes_AreLoadedFromTheDatabase_AndAFailedLoadThrows()
        {
            StoreXslt("1.0.0.0");
            // A single converter row is loaded, with its version text parsed into Version 1.0.0.0.
            Assert.Equal(new Version(1, 0, 0, 0), Assert.Single(new XmlXslImportTypeHelper(Server.ConnectionString).XmlXslTyper).XsltVersion);

            Execute("drop table DsXsltConverter");

            // Once the table is gone the constructor itself throws, so a failed load cannot
            // produce an empty helper.
            Assert.Throws<SqlException>(() => new XmlXslImportTypeHelper(Server.ConnectionString));
        }

        [Fact]
        public void AnOutdatedStylesheet_IsFetchedOnceAndStored_ThenTakenFromTheDatabase()
        {
            var file = Path.Combine(_folder, "byg.xml");
            var convert = new XmlXslConvert(Server.ConnectionString);
            StoreXslt("0.9.0.0");
            // The stylesheet's web address, answered once by this test.
            var server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            SystemData.Instance.RemoteXsltFileUrl = $"http://127.0.0.1:{((IPEndPoint)server.LocalEndpoint).Port}/xslt/";
            string served = null;
            var answer = new Thread(() =>
            {
                using (var client = server.AcceptTcpClient())
                {
                    var stream = client.GetStream();
                    served = new StreamReader(stream).ReadLine();
                    var body = Encoding.UTF8.GetBytes(Xslt);
                    var head = Encoding.ASCII.GetBytes($"HTTP/1.0 200 OK\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
            }) { IsBackground = true };
            answer.Start();

            var converted = Convert(convert, file);
            // The 10-second join timeout keeps the test from hanging if no request ever arrives.
            answer.Join(10000);
            server.Stop();

            // The request names the converter, as Camt53v2.xslt under the configured path.
            Assert.Equal("GET /xslt/Camt53v2.xslt HTTP/1.1", served);
            Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>", converted);
            Assert.Contains("<IBAN>DK5012340007654321</IBAN>", converted);
            Assert.Equal("1.0.0.0 <xsl:stylesheet", Scalar<string>("select XsltVersion + ' ' + left(Settings, 15) from DsXsltConverter"));
            // The listener is stopped by now, so a matching second result must come from the
            // stored stylesheet.
            Assert.Equal(converted, Convert(convert, file));
        }

        /// <summary>
        /// On a thread of its own, off the test's synchronization context, as the program reads files in the background.
        /// </summary>
        private static string Convert(XmlXslConvert convert, string file)
        {
            string converted = null;
            var thread = new Thread(() => converted = convert.ConvertXmlToXsl(file, "Camt53v2"));
            thread.Start();
            // Join blocks until the conversion finishes, so the captured result is set before it
            // is returned.
            thread.Join();
            return converted;
        }
    }
}
