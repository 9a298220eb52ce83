/*
 * Drives the program's unattended switches through reflection on Program. SystemData is prepared
 * as start-up leaves it, SetInfo opens the information window, and HandleAuto carries out what the
 * switches ask for. Each test first writes its own bank lines, postings, accounts or rules, then
 * checks the outcome in the database and, where it matters, whether the window was shown. The
 * constructor gives every test a new database, and the shared collection keeps these tests from
 * running at the same time as the other UI tests.
 */
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using KonvToolbox;
using Xunit;

namespace BankAfstemningUI.Tests
{
    /// <summary>
    /// Program's unattended run (-AutoFetch, -AutoMatch, -AutoKonter) as Main starts it past the licence
    /// check and before the login, for January 2024, on the stand-ins.
    /// </summary>
    [Collection("UI")]
    public class AutoRunTests
    {
        private readonly UiFixture _ui;

        public AutoRunTests(UiFixture ui)
        {
            _ui = ui;
            ui.NewDatabase();
        }

        /// <summary>SystemData as Main leaves it at HandleAuto (nobody logged in yet), then SetInfo and HandleAuto.</summary>
        private AutoFetchInfo RunAuto(params string[] args)
        {
            var data = SystemData.Instance;
            // The fixed sync dates limit the run to January 2024. The test's own switches are
            // appended after the connection string and the dates.
            data.Pars = new Params(new[] { "-connectionstring=" + _ui.ConnectionString, "-syncfromdate=2024-01-01", "-synctodate=2024-01-31" }.Concat(args).ToArray());
            // Clearing the user and the user settings, then reading the switches before the global
            // settings, means each run starts with nobody logged in, whatever an earlier test left
            // behind.
            data.ActiveUser = null;
            data.UserSettings = null;
            data.HandleStartupParams();
            data.GetGlobalSettings();
            // SetInfo and HandleAuto work with forms, so they run on the fixture's UI thread. The
            // window is then read back from Program's static InformationForm property.
            return _ui.Ui(() =>
            {
                UiFixture.CallProgram("SetInfo", "Starter...");
                UiFixture.CallProgram("HandleAuto");
                return (AutoFetchInfo)UiFixture.Program.GetProperty("InformationForm").GetValue(null);
            });
        }

        /// <summary>
        /// Account 0 means the fixture's bank account. The amount is written with the invariant
        /// culture, so a value such as -1249.25 keeps its decimal point in the SQL.
        /// </summary>
        private void Bank(string date, decimal amount, string text, int account = 0) =>
            _ui.Execute($@"insert into DSBankTransaction (DSBankAccountId, Id, [Date], [Text], Amount, State, IsMapped, [Ignore], IsTilbageFoert)
                           values ({(account == 0 ? _ui.BankAccountId : account)}, '{text}', '{date}', '{text}', {amount.ToString(System.Globalization.CultureInfo.InvariantCulture)}, 'Booked', 0, 0, 0)");

        [Fact]
        public void AutoFetch_WithNoUI_StoresTheBookedTransactionsOfTheConnectedBank_WithoutAWindow()
        {
            _ui.ConnectBank();

            var window = RunAuto("-AutoFetch", "-NoUI");

            Assert.Equal(new[] { "El-regning", "Husleje januar lejemaal 12" },
                _ui.Column<string>($"select [Text] from DSBankTransaction where DSBankAccountId = {_ui.BankAccountId} order by [Text]"));
            Assert.False(window.Visible);
        }

        [Fact]
        public void AutoMatch_MatchesBankLinesWithTheCashAccountsPostingsOfTheSameAmount_OnlyWithTheOpenApiLicence()
        {
            Bank("2024-01-02", 8500, "Husleje januar");
            Bank("2024-01-15", -1249.25m, "El-regning");
            _ui.Execute(@"insert into FinPos (FinPosId, FinSelskabNr, Art, BogforingsDato, Tekst, Belob, BilagsNr) values
                          (1, 10, '5810', '2024-01-02', 'Husleje', 8500, '1'), (2, 10, '5810', '2024-01-15', 'El', -1200, '2')");

            // Under the older licence, HandleAuto stores no match at all.
            SystemData.Instance.ProgramLicens = BankAfstemning.BankafstemningEnum.LicensType.BankafstemningOld;
            RunAuto("-AutoMatch");
            Assert.Equal(0, _ui.Scalar<int>("select count(*) from DSTransactionMapping"));

            // With the extended licence, the 8500 line meets posting 1 of 8500 and is matched.
            // El-regning at -1249.25 against a posting of -1200 stays open, so only posting 1
            // appears in DSTransactionMapping.
            SystemData.Instance.ProgramLicens = BankAfstemning.BankafstemningEnum.LicensType.BankafstemUdvidet;
            var window = RunAuto("-AutoMatch");

            Assert.Equal(new[] { "El-regning False", "Husleje januar True" },
                _ui.Column<string>("select [Text] from DSBankTransaction order by [Text]").Zip(_ui.Column<bool>("select IsMapped from DSBankTransaction order by [Text]"), (t, m) => t + " " + m));
            Assert.Equal(new[] { 1 }, _ui.Column<int>("select DSExternTransactionId from DSTransactionMapping"));
            Assert.True(window.IsDisposed || !window.Visible);
        }

        [Fact]
        public void AutoKonter_PostsTheLinesTheAutoRulesMatch_IntoTheUsersJournal_ButNotOnAManualAccount()
        {
            // Adds a second cash account with art 5820 and a bank account on it of type Manual,
            // stored under the active user's id. This account gets its own Gebyr line below.
            _ui.Execute(@"insert into CheckKonto (CheckKontoId, FinSelskabNr, CheckKontoNavn, Art, LikvidStatus) values (2, 10, 'Manuel', '5820', 101)
                          insert into FinKtoPlanArter (FinKtoPlanArterId, FinSelskabNr, Art, KontoTekst) values (2, 10, '5820', 'Bank 2')");
            _ui.Execute($@"insert into DSBankAccount (DSUserId, Id, Name, Type, BankCode, AccountNumber, LinkedAccountId, ReconciliationType)
                           values ({SystemData.Instance.ActiveUser.UserId}, 'm1', 'Manuel', 'Current', '1234', '0002', 2, {(int)ReconType.Manual})");
            Bank("2024-01-15", -1249.25m, "Gebyr januar");
            Bank("2024-01-16", -10, "Gebyr januar", _ui.Scalar<int>("select DSBankAccountId from DSBankAccount where Id = 'm1'"));
            // A single auto rule sends every line whose text starts with Gebyr to art 7300. The
            // rule is saved as XML in the system settings, so GetGlobalSettings in RunAuto loads
            // it.
            SystemData.Instance.SystemSetting.BogforAutoRegler = new System.Collections.Generic.List<BogfoerRegel>
            {
                new BogfoerRegel { Navn = new CData("Gebyr"), Prioritet = 1, Pattern = "StartsWith([Tekst], 'Gebyr')", Art = new CData("7300") }
            }.SaveToXmlString();
            SystemData.Instance.SaveSettings(SystemData.Instance.SystemSetting);

            RunAuto("-AutoKonter", "-NoUI");

            // Both lines match the rule, but only the line of the fixture's account reaches
            // journal 1, as 10-7300 with 1249.25. The -10 line on the manual account is not
            // posted.
            Assert.Equal(new[] { "10-7300 1249.25 Gebyr januar" }, _ui.Column<string>(
                "select KontoStreng + ' ' + convert(nvarchar(20), Belob) + ' ' + Tekst from Kladdelin where KladdeHovedId = 1 and Belob > 0"));
        }
    }
}
