/*
 * Drives the accounts page of the main form through a shared UI fixture. Each test gets a new
 * database, in which the tests expect bank account Driftskonto (id 1) linked to cash account 1,
 * shows the form, switches to the accounts tab and clicks ribbon items by their field names.
 * Dialogs a click opens are answered by handlers registered before the click. Results are read
 * from the database with Scalar and Column, and from the grid through PersistentData. The later
 * groups cover connecting to the bank, syncing and the account overview.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Components;
using BankAfstemningUI.DisplayClasses;
using BankFileParser.Enums;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Xunit;

namespace BankAfstemningUI.Tests
{
    /// <summary>
    /// The accounts page (PageAccounts) and its ribbon jobs, through the handlers its items call.
    /// </summary>
    [Collection("UI")]
    public class AccountsPageTests
    {
        private readonly UiFixture _ui;

        /// <summary>
        /// The fixture is shared by the UI collection; NewDatabase gives each test fresh data.
        /// </summary>
        public AccountsPageTests(UiFixture ui)
        {
            _ui = ui;
            ui.NewDatabase();
        }

        private MainForm ShowAccounts()
        {
            var form = _ui.ShowMainForm();
            // Kontifane is the tab item that shows the accounts page.
            _ui.Click(form, "Kontifane");
            return form;
        }

        /// <summary>
        /// The grid of the page object kept in PersistentData, valid once the form has shown the
        /// page.
        /// </summary>
        private static GridView Accounts => PersistentData.AccountsPage.GridView;

        /// <summary>A second bank account, "Opsparing", linked to no cash account.</summary>
        private int AddUnlinkedAccount()
        {
            // No LinkedAccountId, so this account starts without a cash account.
            _ui.Execute(@"insert into DSBankAccount (DSUserId, Id, Name, Type, BankCode, AccountNumber, Currency)
                          values (1, 'konto-opsparing', 'Opsparing', 'Current', '1234', '0007654321', 'DKK')");
            return _ui.Scalar<int>("select DSBankAccountId from DSBankAccount where Name = 'Opsparing'");
        }

        /// <summary>Focuses and selects the row of the bank account in the accounts grid, as a click on it does.</summary>
        private void Focus(int bankAccountId) => _ui.Ui(() =>
        {
            // Row handles run from 0 to RowCount - 1; First throws if the account is not in the
            // grid.
            var handle = Enumerable.Range(0, Accounts.RowCount).First(h => ((BankAccount)Accounts.GetRow(h)).AccountId == bankAccountId);
            // Clearing first leaves this row the only selected one for jobs that act on the
            // selection.
            Accounts.ClearSelection();
            Accounts.FocusedRowHandle = handle;
            Accounts.SelectRow(handle);
        });

        /// <summary>
        /// Answers the next file dialog of the component with the file, as the user types it and presses Open
        /// (Mono's dialog opens a folder that is selected in its list instead, so nothing is selected).
        /// </summary>
        private void AnswerFile(FileDialog dialog, string path) =>
            _ui.Answer(f => f.GetType().FullName.Contains("CommonDialog"), f =>
            {
                // Nothing is left selected in the list, then the path is typed and Open pressed.
                UiFixture.Field<ListView>(dialog, "mwfFileView").SelectedItems.Clear();
                UiFixture.Field<Control>(dialog, "fileNameComboBox").Text = path;
                UiFixture.Field<Button>(dialog, "openSaveButton").PerformClick();
            });

        [Fact]
        public void AccountsPage_ShowsTheBankAccountsWithTheirCashAccount()
        {
            var form = ShowAccounts();

            _ui.Ui(() =>
            {
                // The accounts tab is the selected page of the main tab control.
                Assert.Same(UiFixture.Field<XtraTabPage>(form, "kontitp"), UiFixture.Field<XtraTabControl>(form, "pagestc").SelectedTabPage);
                var row = (BankAccount)Assert.Single(Enumerable.Range(0, Accounts.RowCount).Select(Accounts.GetRow));
                Assert.Equal("Driftskonto", row.Name);
                // The single row is also the page's selected account.
                Assert.Equal(1, PersistentData.AccountsPage.SelectedAccountId);
            });
        }

        [Fact]
        public void AutoMatchAccounts_LinksABankAccountToTheCashAccountWithItsNumbers()
        {
            var second = AddUnlinkedAccount();
            // Same bank code 1234; the cash account's number 7654321 lacks the leading zeros of
            // the bank account's 0007654321, and the link is still made.
            _ui.Execute(@"insert into FinKtoPlanArter (FinKtoPlanArterId, FinSelskabNr, Art, KontoTekst) values (2, 10, '5820', 'Opsparing')
                          insert into CheckKonto (CheckKontoId, FinSelskabNr, CheckKontoNavn, Art, PIRegNr, PIKontoNr) values (2, 10, 'Opsparing', '5820', '1234', '7654321')");
            ShowAccounts();

            _ui.Click(PersistentData.AccountsPage, "barButtonItem39");

            Assert.Equal(2, _ui.Scalar<int>($"select LinkedAccountId from DSBankAccount where DSBankAccountId = {second}"));
        }

        [Fact]
        public void SaveChanges_StoresTheLinksSetInTheGrid_ButNotTwoBankAccountsOnOneCashAccount()
        {
            var second = AddUnlinkedAccount();
            _ui.Execute(@"insert into FinKtoPlanArter (FinKtoPlanArterId, FinSelskabNr, Art, KontoTekst) values (2, 10, '5820', 'Opsparing')
                          insert into CheckKonto (CheckKontoId, FinSelskabNr, CheckKontoNavn, Art) values (2, 10, 'Opsparing', '5820')");
            ShowAccounts();
            // First the cash account Driftskonto already uses, then the free one; focus is set
            // again on each pass.
            foreach (var cashAccount in new[] { 1, 2 })
            {
                Focus(second);
                _ui.Ui(() => Accounts.SetRowCellValue(Accounts.FocusedRowHandle, Accounts.Columns["LinkedAccountId"], cashAccount));
                // Linking to cash account 1 is refused with a dialog that is closed, so nothing is
                // stored (0); cash account 2 is stored (2).
                if (cashAccount == 1)
                    _ui.Answer<UcDialog>(dialog => dialog.Close());

                _ui.Click(PersistentData.AccountsPage, "BtnKontiGemAendringer");

                Assert.Equal(cashAccount == 1 ? 0 : 2, _ui.Scalar<int>($"select coalesce(LinkedAccountId, 0) from DSBankAccount where DSBankAccountId = {second}"));
            }
        }

        [Fact]
        public void ImportBankFile_ReadsTheStatementIntoTheManualAccount()
        {
            _ui.Execute($"update DSBankAccount set Type = 'Manuel', ImportType = {(int)FileBankType.SdcCsvFil}");
            var path = Path.GetTempFileName();
            // Amounts are in hundredths: -123456 gives -1234.56, 50000 gives 500 and the last
            // balance 1050000 gives 10500. The file is in code page 1252.
            File.WriteAllText(path, "31-01-2024;Husleje januar;-123456;1000000;DKK\r\n01-02-2024;Indbetaling;50000;1050000;DKK", Encoding.GetEncoding(1252));
            var form = _ui.ShowMainForm();
            _ui.Click(form, "Afstemfane");
            // The dialog's answer is registered before the button that opens it is clicked.
            AnswerFile(UiFixture.Field<OpenFileDialog>(form, "openFileDialog1"), path);

            _ui.Click(form, "importbankfilbtn");

            Assert.Equal(new[] { "Husleje januar", "Indbetaling" }, _ui.Column<string>("select Text from DSBankTransaction order by Date"));
            Assert.Equal(new[] { -1234.56m, 500m }, _ui.Column<decimal>("select Amount from DSBankTransaction order by Date"));
            Assert.Equal(10500m, _ui.Scalar<decimal>("select BookedBalance from DSBankAccount"));
            // The first info message names the file read.
            Assert.Equal($"Filen {path} er indlæst", PersistentData.AccInfoMessageGroupList.Items[0].Title);
        }

        [Fact]
        public void ImportBankFile_OfAnotherAccount_IsRefusedUnlessTheUserTakesItForThisOne()
        {
            _ui.Execute($"update DSBankAccount set Type = 'Manuel', ImportType = {(int)FileBankType.BankDataCsv7Fil}");
            var path = Path.GetTempFileName();
            // The account in the file's line is not the account being imported into.
            File.WriteAllText(path, "\"-----  Bankdata CSV udgave 7 -----\"\r\n\"ED010103000011\";\"x\";\"x\";\"K98760009999999\";\"31-01-2024\";\"x\";\"Husleje januar\";\"DKK\";\"-1.234,56\";\"x\";\"10.000,00\"", Encoding.GetEncoding(1252));
            var form = _ui.ShowMainForm();
            _ui.Click(form, "Afstemfane");
            // Answering No refuses the file and a dialog is closed, leaving no lines; answering
            // Yes takes the file for this account, giving one line.
            foreach (var answer in new[] { DialogResult.No, DialogResult.Yes })
            {
                AnswerFile(UiFixture.Field<OpenFileDialog>(form, "openFileDialog1"), path);
                _ui.AnswerMessage(answer);
                if (answer == DialogResult.No)
                    _ui.Answer<UcDialog>(dialog => dialog.Close());

                _ui.Click(form, "importbankfilbtn");

                Assert.Equal(answer == DialogResult.Yes ? 1 : 0, _ui.Scalar<int>($"select count(*) from DSBankTransaction where DSBankAccountId = {_ui.BankAccountId}"));
            }
        }

        /// <summary>A Bankdata CSV file with one line "Husleje januar" for each account (bank code and number).</summary>
        private static string BankdataFile(params string[] accounts)
        {
            var path = Path.GetTempFileName();
            // Each account string follows the K of the fourth field; every line has the same date,
            // text and amounts.
            File.WriteAllText(path, "\"-----  Bankdata CSV udgave 7 -----\"\r\n" + string.Join("\r\n", accounts.Select(account =>
                $"\"ED010103000011\";\"x\";\"x\";\"K{account}\";\"31-01-2024\";\"x\";\"Husleje januar\";\"DKK\";\"-1.234,56\";\"x\";\"10.000,00\"")), Encoding.GetEncoding(1252));
            return path;
        }

        [Fact]
        public void ImportLedgerFile_OfSeveralAccounts_ReadsTheirStatementsWhenAllAreChosen()
        {
            // The account is reconciled from archive files in the Bankdata format.
            _ui.Execute($"update DSBankAccount set Type = 'Manuel', ReconciliationType = {(int)ReconType.Arkiv}, ReconciliationFileBankType = {(int)FileBankType.BankDataCsv7Fil}");
            // The first number is Driftskonto's bank code 1234 and number 0001234567; the second
            // matches no account.
            var path = BankdataFile("12340001234567", "56780007654321");
            var form = _ui.ShowMainForm();
            _ui.Click(form, "Afstemfane");
            AnswerFile(UiFixture.Field<OpenFileDialog>(form, "openFileDialog1"), path);
            // The import's question is answered Yes; only the matching line lands on this account.
            _ui.AnswerMessage(DialogResult.Yes);

            _ui.Click(form, "importbtn");

            Assert.Equal(new[] { "Husleje januar" }, _ui.Column<string>($"select Text from DSBankTransaction where DSBankAccountId = {_ui.BankAccountId}"));
        }

        [Fact]
        public void AResponsibleGivenByAnAddressFunction_IsFoundOnTheLinkedCashAccount()
        {
            // The bank account moves to cash account 2, and AnsvarligId -7 points to address
            // function 7: the address with function 7 on CHECKKONTO 2 is also tied to BRUGER 1,
            // whose init is the fixture's user.
            _ui.Execute($@"insert into CheckKonto (CheckKontoId, FinSelskabNr, CheckKontoNavn, Art, LikvidStatus) values (2, 10, 'Byg', '5810', 101)
                           update DSBankAccount set LinkedAccountId = 2, AnsvarligId = -7
                           insert into Adresse (AdresseId, AdresseIdent, FraDato) values (1, 1, '2000-01-01')
                           insert into AdrFunk (AdresseIdent, Tabelnavn, RecordID, Funktion, FraDato) values (1, 'CHECKKONTO', 2, 7, '2000-01-01'), (1, 'BRUGER', 1, 0, NULL)
                           insert into Bruger (BrugerId, BrugerInit) values (1, '{UiFixture.UserInit}')");

            ShowAccounts();

            // Polls, as the responsible name can be filled in after the page is shown.
            _ui.WaitUntil(() => PersistentData.VisibleBankAccountList.Single().Ansvarlig == UiFixture.UserInit, 30);
        }

        [Fact]
        public void EditAccount_StoresTheDialogsFields()
        {
            var path = BankdataFile("12340001234567");
            ShowAccounts();
            Focus(_ui.BankAccountId);
            _ui.Answer<EditAccountDlg>(dlg =>
            {
                // The comment and a credit limit of 5000 are typed before the file is read.
                UiFixture.Field<Control>(dlg, "memoEdit1").Text = "Husk kvartalsafstemning";
                UiFixture.Field<Control>(dlg, "krditrammeedt").Text = "5000";
                // The origin's file type is found from a file of that bank, from the dialog's own message loop.
                AnswerFile(UiFixture.Field<OpenFileDialog>(dlg, "openFileDialog1"), path);
                dlg.BeginInvoke((MethodInvoker)(() =>
                {
                    UiFixture.Call(dlg, "simpleButton3_Click", dlg, EventArgs.Empty);
                    UiFixture.Field<SimpleButton>(dlg, "okbtn").PerformClick();
                }));
            });

            // barButtonItem13 opens the edit dialog for the focused account.
            _ui.Click(PersistentData.AccountsPage, "barButtonItem13");

            // The file type found from the Bankdata file is stored as the reconciliation file
            // type.
            Assert.Equal((int)FileBankType.BankDataCsv7Fil, _ui.Scalar<int>("select ReconciliationFileBankType from DSBankAccount"));

            Assert.Equal("Husk kvartalsafstemning", _ui.Scalar<string>("select Kommentar from DSBankAccount"));
            Assert.Equal(5000m, _ui.Scalar<decimal>("select KreditRamme from DSBankAccount"));
            // The name is left as it was.
            Assert.Equal("Driftskonto", _ui.Scalar<string>("select Name from DSBankAccount"));
        }

        [Fact]
        public void EditAccount_DateFormulaEditor_ShowsTheScheduleTabs_AndTheLastMondayFiresAndReopensAsMonday()
        {
            ShowAccounts();
            Focus(_ui.BankAccountId);
            // Filled inside the editor's handler and checked after the click returns.
            string[] tabs = null;
            string description = null;
            _ui.Answer<Cron.CronEditor>(editor =>
            {
                var pages = UiFixture.Field<XtraTabControl>(editor, "FrequenceTabControl");
                // Names of the visible tab pages only.
                tabs = pages.TabPages.Cast<XtraTabPage>().Where(p => p.PageVisible).Select(p => p.Name).ToArray();
                description = UiFixture.Field<Control>(editor, "HumanReadableRichEdit").Text;
                pages.SelectedTabPage = UiFixture.Field<XtraTabPage>(editor, "MonthsXtraTabPage");
                // Monday in the Last week: the last Monday of each month.
                UiFixture.Field<ComboBoxEdit>(editor, "WeeklyPeriodicityMonthComboBox").SelectedItem = "Mandag";
                UiFixture.Field<ComboBoxEdit>(editor, "MonthlyPeriodicityMonthComboBox").SelectedItem = "Sidste";
                UiFixture.Field<SimpleButton>(editor, "savebtn").PerformClick();
            });
            // The editor is opened from the dialog's own message loop, as a click on the formula's button does.
            void OpenEditorAndSave() => _ui.Answer<EditAccountDlg>(dlg => dlg.BeginInvoke((MethodInvoker)(() =>
            {
                UiFixture.Call(dlg, "multilineButtonEdit1_ButtonClick", null, null);
                UiFixture.Field<SimpleButton>(dlg, "okbtn").PerformClick();
            })));
            OpenEditorAndSave();

            _ui.Click(PersistentData.AccountsPage, "barButtonItem13");

            Assert.Contains("MonthsXtraTabPage", tabs);
            Assert.Contains("WeeksXtraTabPage", tabs);
            // The description shown on opening starts with today's date.
            Assert.StartsWith($"Den {DateTime.Today:dd-MM-yyyy}", description);
            var stored = _ui.Scalar<string>("select DatoFml from DSBankAccount");
            // The next fire date is a Monday whose date a week later is in another month, so it is
            // the month's last Monday.
            var next = BankAfstemning.Cron.CronUtility.GetNextFireDate(stored);
            Assert.Equal(System.DayOfWeek.Monday, next.DayOfWeek);
            Assert.NotEqual(next.Month, next.AddDays(7).Month);
            string[] reopened = null;
            // A second handler for the reopened editor, which is closed without saving.
            _ui.Answer<Cron.CronEditor>(editor =>
            {
                reopened = new[] { UiFixture.Field<XtraTabControl>(editor, "FrequenceTabControl").SelectedTabPage.Name, editor.CronString,
                    (string)UiFixture.Field<ComboBoxEdit>(editor, "WeeklyPeriodicityMonthComboBox").EditValue };
                editor.Close();
            });
            OpenEditorAndSave();

            _ui.Click(PersistentData.AccountsPage, "barButtonItem13");

            // The editor reopens on the months tab with the stored cron string and Monday chosen.
            Assert.Equal(new[] { "MonthsXtraTabPage", stored, "Mandag" }, reopened);
            // The stored formula has three parts separated by |.
            Assert.Equal(3, stored.Split('|').Length);
        }

        [Fact]
        public void EditAccounts_SeveralChosen_ChangeOnlyTheFieldsMarkedForEditing()
        {
            var second = AddUnlinkedAccount();
            _ui.Execute("update DSBankAccount set KreditRamme = 100");
            ShowAccounts();
            // Both rows are selected, so the dialog edits the two accounts together.
            _ui.Ui(() => { Accounts.SelectRow(0); Accounts.SelectRow(1); });
            _ui.Answer<EditAccountDlg>(dlg =>
            {
                // Only the marked field, the comment, is written to both; the typed credit limit
                // is not marked, so both stay at 100.
                UiFixture.Field<CheckEdit>(dlg, "edit5chk").Checked = true;
                UiFixture.Field<Control>(dlg, "memoEdit1").Text = "Fælles note";
                UiFixture.Field<Control>(dlg, "krditrammeedt").Text = "5000";
                UiFixture.Field<SimpleButton>(dlg, "okbtn").PerformClick();
            });

            _ui.Click(PersistentData.AccountsPage, "barButtonItem13");

            Assert.Equal(new[] { "Fælles note Driftskonto", "Fælles note Opsparing" },
                _ui.Column<string>("select Kommentar + ' ' + Name from DSBankAccount order by DSBankAccountId"));
            Assert.Equal(new[] { 100m, 100m }, _ui.Column<decimal>("select KreditRamme from DSBankAccount"));
        }

        [Fact]
        public void CreateManualAccount_AddsAManualAccountForTheChosenCashAccount()
        {
            _ui.Execute(@"insert into FinKtoPlanArter (FinKtoPlanArterId, FinSelskabNr, Art, KontoTekst) values (2, 10, '5820', 'Kasse')
                          insert into CheckKonto (CheckKontoId, FinSelskabNr, CheckKontoNavn, Art, PengeInstitut, PIRegNr, PIKontoNr) values (2, 10, 'Kasse', '5820', 'Sparbank', '9070', '0001112223')");
            ShowAccounts();
            string[] types = null;
            _ui.Answer<CreateManualAccountDlg>(dlg =>
            {
                var grid = UiFixture.Field<GridView>(dlg, "likvidgv");
                // The first row of the dialog's cash-account grid; the result shows it is Kasse
                // (id 2).
                grid.FocusedRowHandle = 0;
                var importType = UiFixture.Field<ImageComboBoxEdit>(dlg, "importtypecb");
                types = importType.Properties.Items.Cast<DevExpress.XtraEditors.Controls.ImageComboBoxItem>().Select(i => i.Description).ToArray();
                // The import type is chosen by its value, not by its text.
                importType.SelectedItem = importType.Properties.Items.Cast<DevExpress.XtraEditors.Controls.ImageComboBoxItem>().First(i => Equals(i.Value, (int)FileBankType.SdcCsvFil));
                UiFixture.Field<SimpleButton>(dlg, "okbtn").PerformClick();
            });

            _ui.Click(PersistentData.AccountsPage, "barButtonItem71");

            // Each import type once, and the built-in XSLT format kept though the licence's properties name none.
            Assert.Equal(types.Distinct(), types);
            Assert.Contains("Camt 53 v2", types);
            // Name, bank code and account number come from the cash account Kasse, with type
            // Manuel and the chosen import type.
            Assert.Equal($"Kasse Manuel 9070 0001112223 2 {(int)FileBankType.SdcCsvFil}",
                _ui.Scalar<string>("select Name + ' ' + Type + ' ' + BankCode + ' ' + AccountNumber + ' ' + cast(LinkedAccountId as varchar) + ' ' + cast(ImportType as varchar) from DSBankAccount where Type = 'Manuel'"));
            // The grid now holds both accounts.
            _ui.Ui(() => Assert.Equal(2, Accounts.RowCount));
        }

        [Fact]
        public void DeleteAccount_RemovesAnAccountWithNoCashAccountAndItsLines()
        {
            var second = AddUnlinkedAccount();
            _ui.Execute($"insert into DSBankTransaction (DSBankAccountId, Date, Text, Amount) values ({second}, '2024-01-31', 'Rente', 12)");
            ShowAccounts();
            Focus(second);
            // Two confirmations, both answered Yes.
            _ui.AnswerMessage(DialogResult.Yes);
            _ui.AnswerMessage(DialogResult.Yes);

            _ui.Click(PersistentData.AccountsPage, "barButtonItem68");

            Assert.Equal(new[] { "Driftskonto" }, _ui.Column<string>("select Name from DSBankAccount"));
            // The account's line goes with it.
            Assert.Equal(0, _ui.Scalar<int>("select count(*) from DSBankTransaction"));
            _ui.Ui(() => Assert.Equal(1, Accounts.RowCount));
        }

        [Fact]
        public void DeleteAccount_IsRefusedWhileTheAccountHasReconciliationsOrACashAccount()
        {
            var second = AddUnlinkedAccount();
            // A mapping row for the only bank line, which belongs to the second account.
            _ui.Execute($@"insert into DSBankTransaction (DSBankAccountId, Date, Text, Amount) values ({second}, '2024-01-31', 'Rente', 12)
                           insert into DSTransactionMapping (DSExternTransactionId, DSBankTransactionId) select 7, DSBankTransactionId from DSBankTransaction");
            ShowAccounts();
            // The second account has a reconciliation, Driftskonto a cash account; each gets two
            // Yes answers and then an OK to the refusal.
            foreach (var account in new[] { second, _ui.BankAccountId })
            {
                Focus(account);
                _ui.AnswerMessage(DialogResult.Yes);
                _ui.AnswerMessage(DialogResult.Yes);
                _ui.AnswerMessage(DialogResult.OK);

                _ui.Click(PersistentData.AccountsPage, "barButtonItem68");
            }

            // Both accounts and the line remain.
            Assert.Equal(2, _ui.Scalar<int>("select count(*) from DSBankAccount"));
            Assert.Equal(1, _ui.Scalar<int>("select count(*) from DSBankTransaction"));
        }

        [Fact]
        public void CreateLikvidAccount_AddsTheCashAccountInTheHousingSystem_ButNotTwice()
        {
            _ui.Execute(@"insert into FinKtoPlanArter (FinKtoPlanArterId, FinSelskabNr, Art, KontoTekst) values (2, 10, '5820', 'Kasse')
                          insert into IdTabel (TabelNavn, SidsteId) values ('CHECKKONTO', 1)");
            ShowAccounts();
            // The same art twice; the second time a message is answered OK and no second cash
            // account is made.
            for (var time = 1; time <= 2; time++)
            {
                _ui.Answer<LikvidDlg>(dlg =>
                {
                    var finance = UiFixture.Field<FinanceAccountUc>(dlg, "financeAccountUc1");
                    finance.FinselskabNr = 10;
                    finance.Art = "5820";
                    UiFixture.Field<SimpleButton>(dlg, "okbtn").PerformClick();
                });
                if (time == 2)
                    _ui.AnswerMessage(DialogResult.OK);
                _ui.Click(PersistentData.AccountsPage, "barButtonItem53");
            }

            // The answered message names the art.
            Assert.Contains(_ui.Dialogs, d => d.Message?.Contains("5820") == true);
            // One cash account on 5820, named and numbered from the selected bank account
            // Driftskonto.
            Assert.Equal(new[] { "Driftskonto 1234 0001234567" },
                _ui.Column<string>("select CheckKontoNavn + ' ' + PIRegNr + ' ' + PIKontoNr from CheckKonto where Art = '5820'"));
        }

        [Fact]
        public void EditLikvidAccount_StoresTheChosenStatusOnTheCashAccount()
        {
            _ui.Execute("insert into Kode (KodeId, KodeTabel, KodeTabelGruppe, KodeTekst) values (102, 'LikvidStatus', 1, 'Lukket')");
            // The code list is rebuilt and BoligKoder reset so the new status 102 can be chosen in
            // the dialog.
            SystemData.Instance.BoligKodeList = new KonvBririZaToolbox.Kode.Koder(_ui.ConnectionString);
            BoligKoder.Reset();
            ShowAccounts();
            _ui.Answer<AccountSettingsDlg>(dlg =>
            {
                UiFixture.Field<ImageComboBoxEdit>(dlg, "likvidstatuscbe").EditValue = 102;
                // The dialog is closed with OK by setting its result; the chosen status is then
                // stored on cash account 1.
                dlg.DialogResult = DialogResult.OK;
            });

            _ui.Click(PersistentData.AccountsPage, "barButtonItem55");

            Assert.Equal(102, _ui.Scalar<int>("select LikvidStatus from CheckKonto where CheckKontoId = 1"));
        }

        // ---------------------------------------------------------------- bank connection and sync

        /// <summary>
        /// Answers the consent form of "Forbind til nye konti" in the internal browser. WebView2 shows nothing
        /// under Mono, so the test does what the user does on the consent page the form was given: it opens the
        /// page (the open-banking stand-in grants the consent and redirects with a code) and the form takes the
        /// code from the redirect, as CheckforCode does.
        /// </summary>
        private void AnswerConsent()
        {
            // The internal browser is turned on and saved for the active user before the form
            // opens.
            SystemData.Instance.UserSettings.UseInternalBrowser = true;
            SystemData.Instance.UserSettings.Save(SystemData.Instance.ValdafenDb, SystemData.Instance.ActiveUser);
            _ui.Answer<AddAccountForm>(form =>
            {
                // The page the browser was given is fetched without following redirects, so the
                // Location header can be read.
                var request = (HttpWebRequest)WebRequest.Create(UiFixture.Field<Microsoft.Web.WebView2.WinForms.WebView2>(form, "_browser").Source);
                request.AllowAutoRedirect = false;
                using (var response = request.GetResponse())
                {
                    var redirect = new Uri(response.Headers[HttpResponseHeader.Location]);
                    // Code is set by reflection from the code parameter of the redirect's query.
                    typeof(AddAccountForm).GetProperty("Code").SetValue(form, System.Web.HttpUtility.ParseQueryString(redirect.Query)["code"]);
                }
                form.DialogResult = DialogResult.OK;
            });
        }

        [Fact]
        public void ConnectAccounts_GivesTheUserAToken_AndAddsTheBanksAccounts()
        {
            ShowAccounts();
            AnswerConsent();

            _ui.Click(PersistentData.AccountsPage, "attachnewAccountBtn");

            // The consent leaves an access token on the user, and the bank's two accounts are
            // added by their ids.
            Assert.NotEmpty(_ui.Scalar<string>("select AccessToken from DSUser where UserInit = 'AB'"));
            Assert.Equal(new[] { "konto-depositum", "konto-drift" }, _ui.Column<string>("select Id from DSBankAccount order by Id"));
            _ui.Ui(() => Assert.Equal(2, Accounts.RowCount));
        }

        [Fact]
        public void ConnectAccounts_InTheExternalBrowser_ShowsThatNoBrowserOpens_AndFreesTheRedirectPort()
        {
            ShowAccounts();
            // The message shown instead of a browser is answered OK.
            _ui.AnswerMessage(DialogResult.OK);

            _ui.Click(PersistentData.AccountsPage, "attachnewAccountBtn");

            Assert.Contains(_ui.Dialogs, d => d.Type == "MessageBoxForm" && d.Answered);
            // Start throws if the port is still taken, so this passes only once the redirect
            // listener has let it go.
            var listener = new TcpListener(IPAddress.Loopback, SystemData.Instance.RedirectPort);
            listener.Start();
            listener.Stop();
            // No account besides konto-drift was added.
            Assert.Equal(0, _ui.Scalar<int>("select count(*) from DSBankAccount where Id <> 'konto-drift'"));
        }

        [Fact]
        public void BankSync_FetchesTheChosenAccountsBookedLines()
        {
            _ui.ConnectBank();
            var form = _ui.ShowMainForm();
            _ui.Click(form, "Afstemfane");
            _ui.Ui(() =>
            {
                // The period is set on the bar items, then the account grid is double-clicked to
                // choose the account.
                UiFixture.Field<DevExpress.XtraBars.BarEditItem>(form, "fromDate").EditValue = new DateTime(2024, 1, 1);
                UiFixture.Field<DevExpress.XtraBars.BarEditItem>(form, "toDate").EditValue = new DateTime(2024, 1, 31);
                UiFixture.Call(form, "EAgv_DoubleClick", UiFixture.Field<GridView>(form, "EAgv"), EventArgs.Empty);
            });
            // Waits until the account is chosen and its selection timer has stopped before the
            // update button is clicked.
            _ui.WaitUntil(() => PersistentData.AfstemChosenAccount != null && !UiFixture.Field<Timer>(form, "accountselecttimer").Enabled);

            _ui.Click(form, "bankopdaterbtn");

            // Waits for the button to be enabled again and the grid to show the two fetched lines.
            _ui.WaitUntil(() => UiFixture.Field<DevExpress.XtraBars.BarItem>(form, "bankopdaterbtn").Enabled && UiFixture.Field<GridView>(form, "BankTransgv").RowCount == 2);
            Assert.Equal(new[] { "El-regning", "Husleje januar lejemaal 12" }, _ui.Column<string>($"select Text from DSBankTransaction where DSBankAccountId = {_ui.BankAccountId} order by Text"));
        }

        [Fact]
        public void ActivateBankSync_WithNoBankLoginYet_OffersToConnectTheBank()
        {
            ShowAccounts();
            // The offer to connect the bank is answered Yes, then the consent form.
            _ui.AnswerMessage(DialogResult.Yes);
            AnswerConsent();

            _ui.Click(PersistentData.AccountsPage, "activatesyncbtn");

            Assert.NotEmpty(_ui.Scalar<string>("select AccessToken from DSUser where UserInit = 'AB'"));
        }

        [Fact]
        public void UpdateBankAccountStatus_ReadsTheAccountsStatusFromTheBank()
        {
            _ui.ConnectBank();
            var form = ShowAccounts();
            // Status fields are cleared so the asserted values come from the update.
            _ui.Execute("update DSBankAccount set SyncStatus = null, LastBankSync = null, Status = null");
            var status = UiFixture.Field<DevExpress.XtraBars.BarItem>(form, "statuslbl");
            // The caption is emptied so the wait sees the new text.
            _ui.Ui(() => status.Caption = "");

            _ui.Click(PersistentData.AccountsPage, "barButtonItem5");

            _ui.WaitUntil(() => status.Caption == Properties.Resources.MainForm_SynkMyAccount_Data_opdateret);
            Assert.Equal("Idle", _ui.Scalar<string>("select SyncStatus from DSBankAccount where Id = 'konto-drift'"));
            Assert.Equal(1, _ui.Scalar<int>("select Status from DSBankAccount where Id = 'konto-drift'"));
        }

        // ---------------------------------------------------------------- account overview

        [Fact]
        public void AccountOverview_ShowsTheBalancesOfThePeriod_AndExportsThemToPdf()
        {
            var today = DateTime.Today.ToString("yyyy-MM-dd");
            _ui.Execute($@"insert into DSBankTransaction (DSBankAccountId, Date, Text, Amount, State) values ({_ui.BankAccountId}, '{today}', 'Husleje', 100, 'Booked'), ({_ui.BankAccountId}, '{today}', 'Renter', 50, 'Booked')
                           insert into FinPos (FinPosId, FinSelskabNr, Art, BogforingsDato, Tekst, Belob, BilagsNr) values (1, 10, '5810', '{today}', 'Husleje', 120, '1')");
            ShowAccounts();
            // One second back, so the PDF written during the click counts as new by its write
            // time.
            var start = DateTime.Now.AddSeconds(-1);
            DisplayAccountoverview row = null;
            Exception pdfError = null;
            _ui.Answer<UcDialog>(dialog =>
            {
                var overview = dialog.Controls.OfType<AccountOverviewUc>().Single();
                row = (DisplayAccountoverview)UiFixture.Field<GridView>(overview, "gridView1").GetRow(0);
                pdfError = Record.Exception(() => UiFixture.Call(overview, "pdfbtn_Click", null, EventArgs.Empty));
                dialog.Close();
            });

            _ui.Click(PersistentData.AccountsPage, "barButtonItem12");

            // Bank 100 + 50 = 150, ledger 120, difference 120 - 150 = -30.
            Assert.Equal(new decimal?[] { 150m, 120m, -30m }, new[] { row.BankBalanceUltimo, row.AccountBalanceUltimo, row.DifferenceUltimo });
            // The pdf is opened in the machine's viewer; with none (as here) Process.Start fails after writing it.
            Assert.True(pdfError == null || pdfError is Win32Exception, pdfError?.ToString());
            // The newest PDF in the temp folder written since the click began.
            var pdf = new DirectoryInfo(Path.GetTempPath()).GetFiles("*.pdf").Where(f => f.LastWriteTime >= start).OrderBy(f => f.LastWriteTime).Last();
            Assert.StartsWith("%PDF", File.ReadAllText(pdf.FullName));
        }
    }
}
