/*
 * Drives the bank reconciliation form through its ribbon buttons, menu items and private handlers
 * on the UI thread, then checks the outcome in database tables and in the rows the grids show. The
 * constructor gives each test a fresh database. A test seeds bank lines and postings through the
 * shared fixture, opens the page, selects rows, and queues any dialog answers before the action
 * that shows the dialog. It then queries tables such as DSTransactionMapping, Kladdelin, Note and
 * DSBankAccount. OpenReconciled builds the matched pair that the undo, edit and approval tests
 * start from, and the "UI" collection keeps these tests from running in parallel with each other.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.Cache;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonsPanelControl;
using DevExpress.XtraGrid.Views.Grid;
using KonvToolbox;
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
        /// <summary>
        /// The collection fixture through which every database query, UI-thread call, button click
        /// and queued dialog answer in these tests passes.
        /// </summary>
        private readonly UiFixture _ui;

        public ReconciliationPageTests(UiFixture ui)
        {
            _ui = ui;
            // xUnit builds a new instance for each test, so each test starts with an empty
            // database. Without this call, rows left by earlier tests would change counts such as
            // Mappings() and the journal lines.
            ui.NewDatabase();
        }

        /// <summary>The ledger grid's header toggles: 1 shows reconciled lines, 2 ignored lines (on both sides).</summary>
        private void ShowLines(MainForm form, int toggle) => _ui.Ui(() => ((GroupBoxButton)UiFixture.Field<GroupControl>(form, "externalgc").CustomHeaderButtons
            .Cast<object>().Single(b => Convert.ToInt32(((GroupBoxButton)b).Tag) == toggle)).Checked = true);

        /// <summary>
        /// Counts mappings across every account. A result of 0 shows that a refused match linked
        /// nothing at all.
        /// </summary>
        private int Mappings() => _ui.Scalar<int>("select count(*) from DSTransactionMapping");

        /// <summary>The page with a bank line matched to a posting by the match button.</summary>
        private MainForm OpenReconciled()
        {
            // Equal sums of 100 on both sides, so the match button accepts the pair instead of
            // showing a refusal message.
            _ui.Bank(100, "Husleje");
            _ui.Posting(1, 100, "Husleje marts");
            var form = _ui.OpenReconciliation();
            // Both grids need a focused row before the click, because the match handler reads one
            // selection from each side.
            _ui.Ui(() =>
            {
                Select(form, "BankTransgv", "Husleje");
                Select(form, "ExternalTransgv", "Husleje marts");
            });
            // This is the match button, as Match_LinksTheSelectedBankLineAndPosting shows.
            // Afterwards posting 1 is reconciled and hidden until header toggle 1 is checked.
            _ui.Click(form, "barButtonItem88");
            return form;
        }

        [Fact]
        public void ChoosingTheAccount_ShowsItsOpenLinesAndClosingBalances()
        {
            _ui.Bank(100, "Husleje");
            // The "i" flag marks the line as ignored. It stays out of the grid but still counts
            // toward the bank's closing balance below.
            _ui.Bank(20, "Renter", "i");
            _ui.Posting(1, -30, "Gebyr");

            var form = _ui.OpenReconciliation();

            _ui.Ui(() =>
            {
                // Only Husleje is listed, because the ignored Renter line is hidden.
                Assert.Equal(new[] { "Husleje" }, Texts(form, "BankTransgv"));
                Assert.Equal(new[] { "Gebyr" }, Texts(form, "ExternalTransgv"));
                // The label's Tag holds a decimal, so the expected value must be 120m. A boxed int
                // would not compare equal. The 120 is 100 from Husleje plus 20 from the hidden
                // Renter line.
                Assert.Equal(120m, UiFixture.Field<LabelControl>(form, "Ultimobanklbl").Tag);
                Assert.Equal(-30m, UiFixture.Field<LabelControl>(form, "Ultimolbl").Tag);
            });
        }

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

            // Exactly one mapping row links this bank line to posting 1.
            Assert.Equal(1, _ui.Scalar<int>($"select count(*) from DSTransactionMapping where DSBankTransactionId = {bankId} and DSExternTransactionId = 1"));
            // The posting records its reconciliation as the negated bank line id. For example,
            // bank id 5 is stored as AfstemId -5.
            Assert.Equal(-bankId, _ui.Scalar<int>("select AfstemId from FinPos where FinPosId = 1"));
            _ui.Ui(() =>
            {
                Assert.Equal(new[] { "Vand" }, Texts(form, "BankTransgv"));
                // Both matched rows leave their grids, so only the unmatched Vand line remains on
                // the bank side.
                Assert.Empty(Texts(form, "ExternalTransgv"));
            });
        }

        [Fact]
        public void Match_RefusesRowsWhoseSumsDiffer_OrThatAreIgnored()
        {
            _ui.Bank(100, "Husleje");
            // This ignored line has the posting's amount, 99.5. The second attempt below is
            // therefore refused only because the line is ignored, not because the sums differ.
            _ui.Bank(99.5m, "Vand", "i");
            _ui.Posting(1, 99.5m, "Husleje marts");
            var form = _ui.OpenReconciliation();
            _ui.Ui(() =>
            {
                Select(form, "BankTransgv", "Husleje");
                Select(form, "ExternalTransgv", "Husleje marts");
            });
            // The message box is modal, so its answer has to be queued before the click that opens
            // it.
            _ui.AnswerMessage(DialogResult.OK);
            _ui.Click(form, "barButtonItem88");
            // The first pair is 100 against 99.5, so the amount check refuses it.
            Assert.StartsWith("De valgte poster kan ikke afstemmes", _ui.Dialogs.Last().Message);

            // Toggle 2 shows the ignored lines, so the hidden Vand row becomes selectable.
            ShowLines(form, 2);
            _ui.Ui(() => Select(form, "BankTransgv", "Vand"));
            _ui.Ui(() => Select(form, "ExternalTransgv", "Husleje marts"));
            _ui.AnswerMessage(DialogResult.OK);
            _ui.Click(form, "barButtonItem88");
            Assert.StartsWith("Ignorerede eller tilbageførte poster", _ui.Dialogs.Last().Message);

            Assert.Equal(0, Mappings());
        }

        [Fact]
        public void UndoMatch_UnlinksTheSelectedReconciledPostingOnly()
        {
            // Links a second bank line to posting 2 ahead of time. That mapping must survive the
            // undo below.
            _ui.Matched(_ui.Bank(75, "Vand", "m"), 2);
            _ui.Posting(2, 75, "Vand marts");
            var form = OpenReconciled();
            // Toggle 1 shows reconciled lines. Without it the matched posting could not be
            // selected for undoing.
            ShowLines(form, 1);
            _ui.Ui(() => Select(form, "ExternalTransgv", "Husleje marts"));

            _ui.Click(form, "barButtonItem89");

            // Only posting 2's mapping is left, so the undo removed just the selected posting's
            // link.
            Assert.Equal(new[] { 2 }, _ui.Column<int>("select DSExternTransactionId from DSTransactionMapping"));
            // The Vand line keeps IsMapped while the Husleje line is cleared.
            Assert.Equal(1, _ui.Scalar<int>("select count(*) from DSBankTransaction where IsMapped = 1"));
        }
    
        [Fact]
        public void AutoMatch_LinksTheChosenAccountsLinesToPostingsOfTheSameAmountAndDate()
        {
            _ui.Bank(100, "Husleje");
            _ui.Bank(75, "Vand");
            _ui.Posting(1, 100, "Husleje marts");
            var form = _ui.OpenReconciliation();

            // Husleje finds the posting of 100. Vand (75) has no posting with its amount and stays
            // open.
            _ui.Click(form, "autoafstembtn");

            Assert.Equal(new[] { "Husleje" }, _ui.Column<string>("select b.[Text] from DSTransactionMapping m join DSBankTransaction b on b.DSBankTransactionId = m.DSBankTransactionId"));
            _ui.Ui(() => Assert.Equal(new[] { "Vand" }, Texts(form, "BankTransgv")));
        }

        /// <summary>Clicks the item in the drop-down menu, where the handler tells the menus apart.</summary>
        private void ClickIn(MainForm form, string item, string menu) => _ui.Ui(() =>
        {
            // PerformClick gets the specific menu link, because the same bar item sits in several
            // menus and the handler uses the link to tell them apart.
            var barItem = UiFixture.Field<BarItem>(form, item);
            barItem.PerformClick(UiFixture.Field<PopupMenu>(form, menu).ItemLinks.Single(l => l.Item == barItem));
        });

        [Fact]
        public void AutoMatch_FromTheDropDownForAllAccounts_MatchesEveryAccount()
        {
            // Adds a second account with its own bank line. The posting with the last argument 20
            // below belongs with that account.
            _ui.SecondAccount();
            _ui.Bank(100, "Husleje");
            _ui.Posting(1, 100, "Husleje marts");
            _ui.Posting(2, 50, "Åben marts", 20);
            var form = _ui.OpenReconciliation();

            ClickIn(form, "allbankupdatepmi", "afstempm");

            // Posting 2 from the second account is linked too, so the all-accounts entry matched
            // beyond the chosen account.
            Assert.Equal(new[] { 1, 2 }, _ui.Column<int>("select DSExternTransactionId from DSTransactionMapping order by 1"));
        }

        // ---------------------------------------------------------------- posting

        private List<string> JournalLines() => _ui.Column<string>("select cast(LinieNr as varchar(5)) + '|' + KontoStreng + '|' + Tekst + '|' + ModKontoStreng from Kladdelin order by LinieNr");

        [Fact]
        public void Post_WritesTheSelectedBankLinesToTheUsersJournal_Once()
        {
            // The bank id is kept to check, after posting, that this line points at its journal
            // line.
            var bankId = _ui.Bank(-25, "Gebyr");
            _ui.Bank(75, "Vand");
            var form = _ui.OpenReconciliation();
            _ui.Ui(() => Select(form, "BankTransgv", "Gebyr"));

            _ui.Click(form, "BtnAfstemningOpretKladdelinje");

            // A single journal line, numbered 1, that carries the bank line's text.
            Assert.Equal("1|10-|Gebyr|10-5810", Assert.Single(JournalLines()));
            // The line lands in the user's journal header.
            Assert.Equal(1, _ui.Scalar<int>("select KladdeHovedId from Kladdelin"));
            // The bank line now stores its journal line id. That link is what keeps the second
            // click from posting it again.
            Assert.True(_ui.Scalar<int>($"select KladdeLinId from DSBankTransaction where DSBankTransactionId = {bankId}") > 0);

            // A line already on the journal is not posted again.
            _ui.Ui(() => Select(form, "BankTransgv", "Gebyr"));
            // Posting the same line again leaves the journal at one line.
            _ui.Click(form, "BtnAfstemningOpretKladdelinje");
            Assert.Single(JournalLines());
        }

        [Fact]
        public void PostWithText_TakesTheJournalTextFromTheDialog_AndCancelPostsNothing()
        {
            _ui.Bank(-25, "Gebyr");
            var form = _ui.OpenReconciliation();
            _ui.Ui(() => Select(form, "BankTransgv", "Gebyr"));
            // A cancelled text dialog must end the handler before anything is written.
            _ui.Answer<GodkendDlg>(dlg => dlg.DialogResult = DialogResult.Cancel);
            // The handler is called directly with a null sender, just as a menu click would call
            // it.
            _ui.Ui(() => UiFixture.Call(form, "AddKladdelinTekst", null, EventArgs.Empty));
            Assert.Empty(JournalLines());

            _ui.Answer<GodkendDlg>(dlg =>
            {
                // The dialog's memo text becomes the journal line text in place of the bank text.
                UiFixture.Field<MemoEdit>(dlg, "kommentaredt").Text = "Gebyr for marts";
                dlg.DialogResult = DialogResult.OK;
            });
            _ui.Ui(() => UiFixture.Call(form, "AddKladdelinTekst", null, EventArgs.Empty));

            Assert.All(JournalLines(), l => Assert.Contains("|Gebyr for marts|", l));
        }

        [Fact]
        public void AutoPost_PostsTheLinesThatARuleMatches_OnTheRulesAccount()
        {
            _ui.Bank(-25, "Gebyr");
            _ui.Bank(75, "Vand");
            // Rules are read from the settings as an XML string, so they must be saved before the
            // page opens. This one matches every line whose text starts with "Gebyr".
            SystemData.Instance.SystemSetting.BogforAutoRegler = new List<BogfoerRegel>
            {
                new BogfoerRegel { Navn = new CData("Gebyr"), Prioritet = 1, Pattern = "StartsWith([Tekst], 'Gebyr')", Art = new CData("7300") }
            }.SaveToXmlString();
            var form = _ui.OpenReconciliation();

            _ui.Click(form, "BtnAfstemningAutoOpretKladdelinje");

            // The line is posted on the rule's account 7300. Vand matches no rule and is left out.
            Assert.Contains(JournalLines(), l => l.Contains("|10-7300|Gebyr|"));
            Assert.DoesNotContain(JournalLines(), l => l.Contains("Vand"));
        }
    
        // ---------------------------------------------------------------- notes and attachments

        private void AnswerText(string text) => _ui.Answer<GodkendDlg>(dlg =>
        {
            // Each call queues one answer. Queued answers are used in order by the next dialogs
            // that open.
            UiFixture.Field<MemoEdit>(dlg, "kommentaredt").Text = text;
            dlg.DialogResult = DialogResult.OK;
        });

        [Fact]
        public void Notes_OnABankLineAndAPosting_AreStored()
        {
            var bankId = _ui.Bank(100, "Husleje");
            _ui.Posting(1, 100, "Husleje marts");
            var form = _ui.OpenReconciliation();
            _ui.Ui(() =>
            {
                Select(form, "BankTransgv", "Husleje");
                Select(form, "ExternalTransgv", "Husleje marts");
            });
            // Two answers are queued. EditNote uses the first and EditExternalNote the second, so
            // swapping the calls below would swap the stored notes.
            AnswerText("Ring til lejer");
            AnswerText("Se bilag");

            _ui.Ui(() => UiFixture.Call(form, "EditNote", null, EventArgs.Empty));
            _ui.Ui(() => UiFixture.Call(form, "EditExternalNote", null, EventArgs.Empty));

            // The bank line's note is stored on its DSBankTransaction row.
            Assert.Equal("Ring til lejer", _ui.Scalar<string>($"select UserMessage from DSBankTransaction where DSBankTransactionId = {bankId}"));
            // The posting's note is stored on its DSExternalTransaction row, found by FinPosId.
            Assert.Equal("Se bilag", _ui.Scalar<string>("select UserMessage from DSExternalTransaction where FinPosId = 1"));
        }

        [Fact]
        public void AttachedFile_GoesWithThePostedLineAsANote()
        {
            // A unique name in the temp folder keeps runs from clashing, and the finally block
            // removes the file.
            var file = Path.Combine(Path.GetTempPath(), "faktura-" + Guid.NewGuid() + ".pdf");
            File.WriteAllText(file, "%PDF-1.4 faktura");
            try
            {
                _ui.Bank(-25, "Gebyr");
                var form = _ui.OpenReconciliation();
                _ui.Ui(() => Select(form, "BankTransgv", "Gebyr"));
                _ui.Answer<AddFileForm>(dlg =>
                {
                    // The file is added through the dialog's own method, and OK confirms the
                    // attachment.
                    UiFixture.Call(dlg, "AddFile", file);
                    dlg.DialogResult = DialogResult.OK;
                });

                // Attaching happens before posting, so the file travels with the new journal line.
                _ui.Ui(() => UiFixture.Call(form, "AttachPdfFile", null, EventArgs.Empty));
                _ui.Click(form, "BtnAfstemningOpretKladdelinje");

                // The note keeps the file's name without its folder.
                Assert.Equal(Path.GetFileName(file), _ui.Scalar<string>("select Filnavn from Note"));
                // A dimension row on the journal line points at the note, which is how the file
                // follows the posted line.
                Assert.Equal(1, _ui.Scalar<int>("select count(*) from Kladdelindim d join Note n on n.NoteId = d.Nr"));

                // A line on the journal takes no more files: they belong on the journal line.
                _ui.Ui(() => Select(form, "BankTransgv", "Gebyr"));
                // The refusal comes as a message box, so an answer is queued before the attach
                // handler runs again.
                _ui.AnswerMessage(DialogResult.OK);
                _ui.Ui(() => UiFixture.Call(form, "AttachPdfFile", null, EventArgs.Empty));
                Assert.Equal("MessageBoxForm", _ui.Dialogs.Last().Type);
            }
            finally
            {
                File.Delete(file);
            }
        }

        // ---------------------------------------------------------------- duplicates and reversals

        [Fact]
        public void Duplicate_MarkedLineLeavesTheAccount_AndIsRestoredFromTheRemovedDuplicates()
        {
            var bankId = _ui.Bank(100, "Husleje");
            // This second line gets the next id, which the checks below reach as bankId + 1.
            _ui.Bank(100, "Husleje 2");
            var form = _ui.OpenReconciliation();
            _ui.Ui(() => Select(form, "BankTransgv", "Husleje 2"));
            _ui.AnswerMessage(DialogResult.OK);

            // Marking a duplicate moves the line to the negated account id. That takes it off the
            // account without deleting it.
            _ui.Ui(() => UiFixture.Call(form, "BankTransgv_DubletPoster", null, EventArgs.Empty));

            Assert.Equal(-_ui.BankAccountId, _ui.Scalar<int>($"select DSBankAccountId from DSBankTransaction where DSBankTransactionId = {bankId + 1}"));
            // The line also records who marked it, the same value the approval checks below
            // expect.
            Assert.Equal("AB", _ui.Scalar<string>($"select MarkedBy from DSBankTransaction where DSBankTransactionId = {bankId + 1}"));
            _ui.Ui(() => Assert.Equal(new[] { "Husleje" }, Texts(form, "BankTransgv")));

            // Shows the removed duplicates, so the moved line can be selected again.
            _ui.Ui(() => UiFixture.Call(form, "BankTransgv_VisDubletPoster", null, EventArgs.Empty));
            _ui.Ui(() => Select(form, "BankTransgv", "Husleje 2"));
            _ui.AnswerMessage(DialogResult.OK);
            // Restoring puts the line back on the real account id.
            _ui.Ui(() => UiFixture.Call(form, "BankTransgv_DubletPosterFjern", null, EventArgs.Empty));

            Assert.Equal(_ui.BankAccountId, _ui.Scalar<int>($"select DSBankAccountId from DSBankTransaction where DSBankTransactionId = {bankId + 1}"));
        }

        [Fact]
        public void Reversal_AutoMarksTheOppositePostings_AndFlagsThem()
        {
            // Postings 1 and 2 cancel out (250 and -250). Vand has no opposite and must stay
            // untouched.
            _ui.Posting(1, 250, "Husleje");
            _ui.Posting(2, -250, "Husleje retur");
            _ui.Posting(3, 75, "Vand");
            var form = _ui.OpenReconciliation();

            _ui.Ui(() =>
            {
                Select(form, "ExternalTransgv", "Husleje");
                // Selecting Husleje and marking picks out its opposite posting as well. The next
                // call then flags the marked postings as reversed.
                UiFixture.Call(form, "MarkTilbageFoerActionEt", null, EventArgs.Empty);
                UiFixture.Call(form, "TilbageFoerActionEt", null, EventArgs.Empty);
            });

            Assert.Equal(new[] { 1, 2 }, _ui.Column<int>("select FinPosId from DSExternalTransaction where IsTilbageFoert = 1 order by 1"));
            // Both reversed postings leave the grid, so only Vand remains.
            _ui.Ui(() => Assert.Equal(new[] { "Vand" }, Texts(form, "ExternalTransgv")));
        }

        [Fact]
        public void Reversal_OfBankLinesThatDoNotCancelOut_IsRefusedWhenTheSettingAsksForIt()
        {
            _ui.Bank(250, "Husleje");
            _ui.Bank(-200, "Husleje retur");
            // With this setting, a reversal is refused unless the selected lines sum to zero. Here
            // 250 + (-200) = 50.
            SystemData.Instance.SystemSetting.TilbageforSkalINul = true;
            var form = _ui.OpenReconciliation();
            _ui.Ui(() => Select(form, "BankTransgv", "Husleje", "Husleje retur"));
            _ui.AnswerMessage(DialogResult.OK);

            _ui.Ui(() => UiFixture.Call(form, "TilbageFoerActionBt", null, EventArgs.Empty));

            Assert.Equal(0, _ui.Scalar<int>("select count(*) from DSBankTransaction where IsTilbageFoert = 1"));
            // Changes the second line to -250 so the two lines sum to 0.
            _ui.Execute("update DSBankTransaction set Amount = -250 where [Text] = 'Husleje retur'");
            // The refresh reloads the grid from the database so the new amount is visible.
            _ui.Click(form, "BtnAfstemningOpdater");
            // Rows are selected again because the refresh replaces the grid's rows.
            _ui.Ui(() => Select(form, "BankTransgv", "Husleje", "Husleje retur"));
            // No answer is queued this time, since the balanced reversal goes through without a
            // message.
            _ui.Ui(() => UiFixture.Call(form, "TilbageFoerActionBt", null, EventArgs.Empty));
            Assert.Equal(2, _ui.Scalar<int>("select count(*) from DSBankTransaction where IsTilbageFoert = 1"));
        }

        // ---------------------------------------------------------------- follow and quick search

        [Fact]
        public void FollowTransaction_ListsThePostingsOfTheSelectedPostingsTransaction()
        {
            // FinPos rows 1 and 2 share transaction 55, and row 3 belongs to transaction 56.
            // Following row 1 should therefore list rows 1 and 2 only.
            _ui.Execute($@"insert into FinPos (FinPosId, FinSelskabNr, Art, BogforingsDato, Tekst, Belob, BilagsNr, TransaktionId) values
                           (1, 10, '5810', '{Today}', 'Husleje', 100, '7', 55), (2, 10, '1100', '{Today}', 'Husleje lejer', -100, '7', 55), (3, 10, '5810', '{Today}', 'Andet', 10, '8', 56)");
            var form = _ui.OpenReconciliation();
            _ui.Ui(() => Select(form, "ExternalTransgv", "Husleje"));

            _ui.Ui(() => UiFixture.Call(form, "FollowTrans", null, EventArgs.Empty));

            // The dialog is not modal, so it is found among the open forms instead of through a
            // queued answer.
            var dialog = _ui.Ui(() => Application.OpenForms.OfType<FollowTransDlg>().Single());
            // The dialog's grid fills after it opens, so the test waits for rows before reading
            // them.
            _ui.WaitUntil(() => UiFixture.Field<GridView>(dialog, "gridView1").RowCount > 0);
            _ui.Ui(() =>
            {
                var view = UiFixture.Field<GridView>(dialog, "gridView1");
                // The texts are sorted because the result order is not fixed.
                Assert.Equal(new[] { "Husleje", "Husleje lejer" }, Enumerable.Range(0, view.RowCount).Select(h => ((FollowTransResult)view.GetRow(h)).Text).OrderBy(t => t));
                // The dialog is closed so it does not stay open into later tests.
                dialog.Close();
            });
        }

        [Fact]
        public void QuickSearch_FindsALineByAmount_AndShowsItInTheGrid()
        {
            _ui.Bank(100, "Husleje");
            _ui.Bank(75, "Vand");
            _ui.Posting(1, 75, "Vand marts");
            var form = _ui.OpenReconciliation();

            // Opens the quick search form, which is kept on PersistentData.QuickSearch.
            _ui.Click(form, "barButtonItem124");

            var search = _ui.Ui(() => PersistentData.QuickSearch);
            _ui.Ui(() =>
            {
                // The amount is written with the current culture's formatting, the same way a user
                // would type it.
                UiFixture.Field<TextEdit>(search, "frabelobedt").Text = 75.ToString();
                UiFixture.Call(search, "sogbtn_Click", null, EventArgs.Empty);
                var hits = UiFixture.Field<GridView>(search, "gridView1");
                // Two hits: the Vand bank line and the posting Vand marts, both of 75.
                Assert.Equal(2, hits.RowCount);
                // Placering tells the two hits apart. The hit whose text starts with "Bank" is the
                // bank line.
                var bankHit = Enumerable.Range(0, hits.RowCount).Single(h => ((QuickSearchResult)hits.GetRow(h)).Placering.StartsWith("Bank"));
                hits.FocusedRowHandle = bankHit;
                // Double-clicking the hit focuses that line in the main bank grid.
                UiFixture.Call(search, "gridView1_DoubleClick", null, EventArgs.Empty);
                var bank = Grid(form, "BankTransgv");
                Assert.Equal("Vand", ((BankTransaction)bank.GetRow(bank.FocusedRowHandle)).Text);
                PersistentData.UserDialog.Close();
            });
        }
    
        // ---------------------------------------------------------------- approval

        private string Approval() => _ui.Scalar<string>("select isnull(AfstemtAf, '-') + '|' + isnull(GodkendtAf, '-') + '|' + isnull(convert(varchar(10), TilDato, 121), '-') from DSBankAccount");

        [Fact]
        public void ApproveWithNote_ApprovesTheAccountToThePeriodsEnd_WithTheReportAsAPdfNote()
        {
            var form = OpenReconciled();
            // Confirms the approval question.
            _ui.AnswerMessage(DialogResult.OK);

            _ui.Click(form, "barButtonItem38");

            // Reconciled-by and approved-by both hold the user, and the approval date is the
            // period's end.
            Assert.Equal("AB|AB|" + Today, Approval());
            Assert.StartsWith("Bankafstemningsrapport", _ui.Scalar<string>("select Bemaerkning from Note"));
            // The note body is the report as a PDF, so its first four bytes are the PDF header.
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(_ui.Scalar<byte[]>("select NoteRTF from Note"), 0, 4));
        }

        [Fact]
        public void ApproveWithoutNote_ApprovesWithNoNote_AndACancelledQuestionApprovesNothing()
        {
            var form = OpenReconciled();
            // The report page's own approval, with no report account chosen, approves nothing.
            _ui.Click(form, "barButtonItem37");
            // With a cancelled question, all three approval columns stay empty.
            _ui.AnswerMessage(DialogResult.Cancel);
            _ui.Click(form, "barButtonItem40");
            Assert.Equal("-|-|-", Approval());

            _ui.AnswerMessage(DialogResult.OK);
            _ui.Click(form, "barButtonItem40");

            Assert.Equal("AB|AB|" + Today, Approval());
            // Approving without a note leaves the Note table empty.
            Assert.Equal(0, _ui.Scalar<int>("select count(*) from Note"));
        }

        [Fact]
        public void DividedApproval_MarksTheAccountReconciled_AndRefusesItsApprovalByTheSameUser()
        {
            // Divided approval keeps reconciling and approving apart, so one user cannot do both.
            SystemData.Instance.SystemSetting.DividedApproval = true;
            var form = OpenReconciled();

            // This button only marks the account as reconciled. The approved-by column stays
            // empty.
            _ui.Click(form, "acceptrptbtn2");
            Assert.Equal("AB|-|" + Today, Approval());

            _ui.AnswerMessage(DialogResult.OK);
            // The same user tries to approve and is refused with a message box. The approval stays
            // unchanged and no report note is written.
            _ui.Click(form, "barButtonItem38");

            Assert.Equal("MessageBoxForm", _ui.Dialogs.Last().Type);
            Assert.Equal("AB|-|" + Today, Approval());
            Assert.Equal(0, _ui.Scalar<int>("select count(*) from Note"));
        }
    
        [Fact]
        public void EditReconciliation_StoresThePostingsReconciliationNoteAndFlag()
        {
            var form = OpenReconciled();
            ShowLines(form, 1);
            _ui.Ui(() => Select(form, "ExternalTransgv", "Husleje marts"));
            _ui.Answer<GodkendDlg>(dlg =>
            {
                UiFixture.Field<MemoEdit>(dlg, "kommentaredt").Text = "Kontrolleret";
                // The toggle sets the posting's reconciled flag to J, and the memo becomes its
                // reconciliation note.
                UiFixture.Field<CheckEdit>(dlg, "togglechk").Checked = true;
                dlg.DialogResult = DialogResult.OK;
            });

            // Opens the reconciliation editor for the selected reconciled posting, with a null
            // sender as a menu click would.
            _ui.Ui(() => UiFixture.Call(form, "RedigerAfstemning", null, EventArgs.Empty));

            Assert.Equal("Kontrolleret|J", _ui.Scalar<string>("select AfstemningsNote + '|' + AfstemtJN from FinPos where FinPosId = 1"));
        }
    
        [Fact]
        public void AutoPost_FromTheDropDownForAllAccounts_PostsEveryAccountsLines()
        {
            _ui.SecondAccount();
            _ui.Bank(-25, "Gebyr");
            SystemData.Instance.SystemSetting.BogforAutoRegler = new List<BogfoerRegel>
            {
                new BogfoerRegel { Navn = new CData("Alle"), Prioritet = 1, Pattern = "[Beløb] <> 0", Art = new CData("7300") }
            }.SaveToXmlString();
            var form = _ui.OpenReconciliation();

            ClickIn(form, "allbankupdatepmi", "autoreglerpm");

            // One line is posted for each account on the rule's account 7300. Ordering by account
            // string puts the first account's Gebyr line before the second account's line.
            Assert.Equal(new[] { "10-7300|Gebyr", "20-7300|Åben" }, _ui.Column<string>("select KontoStreng + '|' + Tekst from Kladdelin order by KontoStreng"));
        }
    }
}
