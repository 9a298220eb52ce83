using System.Collections.Generic;
using System.Linq;
using BankAfstemning;
using BankAfstemning.Models;
using KonvToolbox;
using System.Windows.Forms;
using BankAfstemningUI.Cache;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonsPanelControl;
using Xunit;
using static BankAfstemningUI.Tests.ReconciliationTestData;

namespace BankAfstemningUI.Tests
{
    /// <summary>
    /// The reconciliation page with the account chosen: its ribbon buttons and row menus through
    /// the handlers that they call, on the stand-ins' database.
    /// </summary>
    [Collection("UI")]
    public class ReconciliationPageTests
    {
        private readonly UiFixture _ui;

        public ReconciliationPageTests(UiFixture ui)
        {
            _ui = ui;
            ui.NewDatabase();
        }

        private int Mappings() => _ui.Scalar<int>("select count(*) from DSTransactionMapping");

        // ---------------------------------------------------------------- matching and undoing

        [Fact]
        public void Match_LinksTheSelectedBankLineAndPosting_AndBothLeaveTheGrids()
        {
            var bankId = _ui.Bank(100, "Husleje");
            _ui.Bank(75, "Vand");
            _ui.Posting(1, 100, "Husleje marts");
            var form = _ui.OpenReconciliation();
            _ui.Ui(() =>
            {
                Select(form, "BankTransgv", "Husleje");
                Select(form, "ExternalTransgv", "Husleje marts");
            });

            _ui.Click(form, "barButtonItem88");

            Assert.Equal(1, _ui.Scalar<int>($"select count(*) from DSTransactionMapping where DSBankTransactionId = {bankId} and DSExternTransactionId = 1"));
            Assert.Equal(-bankId, _ui.Scalar<int>("select AfstemId from FinPos where FinPosId = 1"));
            _ui.Ui(() =>
            {
                Assert.Equal(new[] { "Vand" }, Texts(form, "BankTransgv"));
                Assert.Empty(Texts(form, "ExternalTransgv"));
            });
        }

        [Fact]
        public void Match_RefusesRowsWhoseSumsDiffer()
        {
            _ui.Bank(100, "Husleje");
            _ui.Posting(1, 99.5m, "Husleje marts");
            var form = _ui.OpenReconciliation();
            _ui.Ui(() =>
            {
                Select(form, "BankTransgv", "Husleje");
                Select(form, "ExternalTransgv", "Husleje marts");
            });
            _ui.AnswerMessage(DialogResult.OK);

            _ui.Click(form, "barButtonItem88");

            Assert.StartsWith("De valgte poster kan ikke afstemmes", _ui.Dialogs.Last().Message);
            Assert.Equal(0, Mappings());
            _ui.Ui(() => Assert.Equal(new[] { "Husleje" }, Texts(form, "BankTransgv")));
        }

        [Fact]
        public void UndoMatch_UnlinksTheShownReconciledPostings()
        {
            _ui.Bank(100, "Husleje");
            _ui.Posting(1, 100, "Husleje marts");
            var form = _ui.OpenReconciliation();
            _ui.Ui(() =>
            {
                Select(form, "BankTransgv", "Husleje");
                Select(form, "ExternalTransgv", "Husleje marts");
            });
            _ui.Click(form, "barButtonItem88");
            // The header toggle "show reconciled" of the ledger grid.
            _ui.Ui(() => ((GroupBoxButton)UiFixture.Field<GroupControl>(form, "externalgc").CustomHeaderButtons.Cast<object>()
                .Single(b => System.Convert.ToInt32(((GroupBoxButton)b).Tag) == 1)).Checked = true);
            _ui.Ui(() => Assert.Equal(new[] { "Husleje marts" }, Texts(form, "ExternalTransgv")));

            _ui.Click(form, "barButtonItem89");

            Assert.Equal(0, Mappings());
            Assert.Equal(0, _ui.Scalar<int>("select count(*) from DSBankTransaction where IsMapped = 1"));
            _ui.Ui(() => Assert.Equal(new[] { "Husleje" }, Texts(form, "BankTransgv")));
        }
    
        [Fact]
        public void AutoMatch_LinksTheChosenAccountsLinesToPostingsOfTheSameAmountAndDate()
        {
            _ui.Bank(100, "Husleje");
            _ui.Bank(75, "Vand");
            _ui.Posting(1, 100, "Husleje marts");
            var form = _ui.OpenReconciliation();

            _ui.Click(form, "autoafstembtn");

            Assert.Equal(new[] { "Husleje" }, _ui.Column<string>("select b.[Text] from DSTransactionMapping m join DSBankTransaction b on b.DSBankTransactionId = m.DSBankTransactionId"));
            _ui.Ui(() => Assert.Equal(new[] { "Vand" }, Texts(form, "BankTransgv")));
        }

        // ---------------------------------------------------------------- posting

        private List<string> JournalLines() => _ui.Column<string>("select cast(LinieNr as varchar(5)) + '|' + KontoStreng + '|' + Tekst + '|' + ModKontoStreng from Kladdelin order by LinieNr");

        [Fact]
        public void Post_WritesTheSelectedBankLinesToTheUsersJournal_Once()
        {
            var bankId = _ui.Bank(-25, "Gebyr");
            _ui.Bank(75, "Vand");
            var form = _ui.OpenReconciliation();
            _ui.Ui(() => Select(form, "BankTransgv", "Gebyr"));

            _ui.Click(form, "BtnAfstemningOpretKladdelinje");

            Assert.Equal("1|10-|Gebyr|10-5810", Assert.Single(JournalLines()));
            Assert.Equal(1, _ui.Scalar<int>("select KladdeHovedId from Kladdelin"));
            Assert.True(_ui.Scalar<int>($"select KladdeLinId from DSBankTransaction where DSBankTransactionId = {bankId}") > 0);

            // A line already on the journal is not posted again.
            _ui.Ui(() => Select(form, "BankTransgv", "Gebyr"));
            _ui.Click(form, "BtnAfstemningOpretKladdelinje");
            Assert.Single(JournalLines());
        }

        [Fact]
        public void PostWithText_TakesTheJournalTextFromTheDialog_AndCancelPostsNothing()
        {
            _ui.Bank(-25, "Gebyr");
            var form = _ui.OpenReconciliation();
            _ui.Ui(() => Select(form, "BankTransgv", "Gebyr"));
            _ui.Answer<GodkendDlg>(dlg => dlg.DialogResult = DialogResult.Cancel);
            _ui.Ui(() => UiFixture.Call(form, "AddKladdelinTekst", null, System.EventArgs.Empty));
            Assert.Empty(JournalLines());

            _ui.Answer<GodkendDlg>(dlg =>
            {
                UiFixture.Field<MemoEdit>(dlg, "kommentaredt").Text = "Gebyr for marts";
                dlg.DialogResult = DialogResult.OK;
            });
            _ui.Ui(() => UiFixture.Call(form, "AddKladdelinTekst", null, System.EventArgs.Empty));

            Assert.All(JournalLines(), l => Assert.Contains("|Gebyr for marts|", l));
        }

        [Fact]
        public void AutoPost_PostsTheLinesThatARuleMatches_OnTheRulesAccount()
        {
            _ui.Bank(-25, "Gebyr");
            _ui.Bank(75, "Vand");
            SystemData.Instance.SystemSetting.BogforAutoRegler = new List<BogfoerRegel>
            {
                new BogfoerRegel { Navn = new CData("Gebyr"), Prioritet = 1, Pattern = "StartsWith([Tekst], 'Gebyr')", Art = new CData("7300") }
            }.SaveToXmlString();
            var form = _ui.OpenReconciliation();

            _ui.Click(form, "BtnAfstemningAutoOpretKladdelinje");

            Assert.Contains(JournalLines(), l => l.Contains("|10-7300|Gebyr|"));
            Assert.DoesNotContain(JournalLines(), l => l.Contains("Vand"));
        }
    }
}
