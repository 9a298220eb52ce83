/*
 * Handles the main form's account actions. Ribbon buttons, context menus and timers act on the
 * focused or selected rows of the EAgv grid or on PersistentData's chosen account, then call
 * RefreshAccountInList so every cached account list shows the change. Contact info loads in two
 * stages: LoadContactInfo starts a background address lookup, and AddressDisplayWorkerCompleted
 * builds the contact panel on the UI thread. Sync commands go through DoExecuteSync, which picks
 * merge, auto-posting or bank sync from the popup menu that owns the clicked link. The Ctrl and
 * Shift keys at click time choose variants of several actions.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Integration;
using BankAfstemning.Models;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Components;
using BankAfstemningUI.Database;
using BankAfstemningUI.DisplayClasses;
using BankAfstemningUI.UiHelper;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid.Views.Grid;
using KonvUiToolbox;
using KonvBririZaToolbox.Bolig4Integration;
using MessageHelper = KonvBririZaToolbox.Bolig4Integration.MessageHelper;
using KonvBririZaToolbox;

namespace BankAfstemningUI
{
    public partial class MainForm : RibbonForm
    {
        /// <summary>
        /// Reloads the account in each cached list that holds it: the reconciliation list, the
        /// report list, and the visible bank-account list with its extra bank data. Each list is
        /// looked up by AccountId and skipped when absent. The bank-account step runs only when the
        /// external account links to a bank account.
        /// </summary>
        private void RefreshAccountInList(ExternalAccount account)
        {
            var transAction = PersistentData.ExternalAfstemAccountList.Find(a => a.AccountId == account.AccountId);
            if (transAction != null)
            {
                PersistentData.ExternalAfstemAccountList.RefreshAccount(transAction, SystemData.Instance.SystemSetting.AdressFunctions);
                // The reconciliation handler receives the caller's instance, while the report
                // handler below receives the instance found in its list.
                HandleExternalAfstemAccount(account);
            }

            var transReAction = PersistentData.ReportExternalAccountList.Find(a => a.AccountId == account.AccountId);
            if (transReAction != null)
            {
                PersistentData.ReportExternalAccountList.RefreshAccount(transReAction, SystemData.Instance.SystemSetting.AdressFunctions);
                HandleExternalRapAfstemAccount(transReAction);
            }

            var account2 = PersistentData.ExternalAccountToLinkedBankAccount(account);

            if (account2 == null)
            {
                return;
            }

            PersistentData.VisibleBankAccountList.RefreshAccount(account2.AccountId);

            HandleAdditionalBankData(MakeBankUpdateListFromAccounts(account2));
        }

        /// <summary>
        /// Opens the account dialog for the bank account behind the focused external row. The
        /// dialog's user-responsibility and tag permissions come from system settings.
        /// </summary>
        private void barButtonItem15_ItemClick_1(object sender, ItemClickEventArgs e)
        {
            if (!DevExpressHelper.GetFocusedRowData<ExternalAccount>(EAgv, out var externalAccount))
            {
                return;
            }

            var account = GetSelectedEAgvBankAccount();
            if (account == null)
            {
                return;
            }

            if (!EditAccountDlg.Execute(new List<BankAccount>() {account}, SystemData.Instance.SystemSetting.TilladBrugerKontoAnsvar, SystemData.Instance.SystemSetting.TilladBrugerKontoTags, 0, false))
            {
                return;
            }

            // The dialog edits the BankAccount, so the comment is copied to the external row
            // before the lists are refreshed.
            externalAccount.Kommentar = account.Kommentar;
            RefreshAccountInList(externalAccount);
            SetAccountTitleLabel();
        }

        private void barButtonItem16_ItemClick_2(object sender, ItemClickEventArgs e)
        {
            PersistentData.ShowAccountFollowUp(false);
        }

        /// <summary>
        /// Replaces the window icon for one licence type and leaves the designer icon otherwise.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            if (SystemData.Instance.ProgramLicens == BankafstemningEnum.LicensType.Bankkassen)
            {
                Icon = Properties.Resources.bankafstemning;
            }
        }

        private void Default_StyleChanged(object sender, EventArgs e)
        {
            tabButtonUc1.UpdateForeColor();
            tabButtonUc3.UpdateForeColor();
            tabButtonUc4.UpdateForeColor();
        }

        /// <summary>
        /// With divided approval this button only raises the account to the Afstemt level, so a
        /// second approval is still needed. Otherwise it approves straight to Godkendt. The user
        /// setting chooses whether a note is asked for.
        /// </summary>
        private void barButtonItem17_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (SystemData.Instance.SystemSetting.DividedApproval)
            {
                GodkendtFraAfstem(SystemData.Instance.UserSettings.GodkendUdenNote ? GodkendelseType.GodkendUdenNote : GodkendelseType.GodkendMedNote, ApproveLevel.Afstemt, true, true);
            }
            else
            {
                GodkendtFraAfstem(SystemData.Instance.UserSettings.GodkendUdenNote ? GodkendelseType.GodkendUdenNote : GodkendelseType.GodkendMedNote, ApproveLevel.Godkendt, true, true);
            }
        }

        private void afstembtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            GodkendtFraAfstem(SystemData.Instance.UserSettings.GodkendUdenNote ? GodkendelseType.GodkendUdenNote : GodkendelseType.GodkendMedNote, ApproveLevel.Primo, true, true);
        }

        /// <summary>
        /// Asks an already running external finance program to open the account card for this
        /// account. It does nothing if the database link level is below 1 or if MessageHelper finds
        /// no running window for the current DbId. The message text joins company number and Art,
        /// e.g. FinSelskabNr 12 and Art "5" give "12-5|FINSELSKAB".
        /// </summary>
        private void ShowFinansKontokort(ExternalAccount account)
        {
            if (DbFunctions.BririZaLinkLevel(SystemData.Instance.ValdafenDb.Connectionstring) < 1)
            {
                return;
            }

            var mh = new MessageHelper();

            var valdafenWindowHandle = mh.CurrentlyRunningHandle(SystemData.Instance.DbId);

            if (!valdafenWindowHandle.HasValue)
            {
                return;
            }

            // The nullable handle is known to have a value here, so Convert.ToInt32 gets the boxed
            // int.
            var windowHandle = Convert.ToInt32(valdafenWindowHandle);
            var s = $"{account.FinSelskabNr}-{account.Art}|FINSELSKAB";
            mh.SendWindowsStringMessage(windowHandle, 42, s);
            mh.BringAppToFront(windowHandle);
        }

        private void ShowFinansKontokort()
        {
            if (!DevExpressHelper.GetFocusedRowData<ExternalAccount>(EAgv, out var externalAccount))
            {
                return;
            }

            ShowFinansKontokort(externalAccount);
        }

        /// <summary>
        /// Same as ShowFinansKontokort, but the message names only the finance unit, e.g.
        /// "12|FINSELSKAB", so the unit is opened instead of an account card.
        /// </summary>
        private void ShowFinansenhed(ExternalAccount account)
        {
            if (DbFunctions.BririZaLinkLevel(SystemData.Instance.ValdafenDb.Connectionstring) < 1)
            {
                return;
            }

            var mh = new MessageHelper();

            var valdafenWindowHandle = mh.CurrentlyRunningHandle(SystemData.Instance.DbId);

            if (!valdafenWindowHandle.HasValue)
            {
                return;
            }

            var windowHandle = Convert.ToInt32(valdafenWindowHandle);
            var s = $"{account.FinSelskabNr}|FINSELSKAB";
            mh.SendWindowsStringMessage(windowHandle, 42, s);
            mh.BringAppToFront(windowHandle);
        }

        private void ShowFinansenhed()
        {
            if (!DevExpressHelper.GetFocusedRowData<ExternalAccount>(EAgv, out var externalAccount))
            {
                return;
            }

            ShowFinansenhed(externalAccount);
        }

        /// <summary>
        /// The caption button does something only while Ctrl is held: Ctrl+Shift opens the finance
        /// unit and Ctrl alone opens the account card, both for the focused EAgv row.
        /// </summary>
        private void ribbonPageGroup12_CaptionButtonClick(object sender, RibbonPageGroupEventArgs e)
        {
            if (e == null)
            {
                throw new ArgumentNullException(nameof(e));
            }

            if (!Control.ModifierKeys.HasFlag(Keys.Control))
            {
                return;
            }

            if (Control.ModifierKeys.HasFlag(Keys.Shift))
            {
                ShowFinansenhed();
                return;
            }
            ShowFinansKontokort();
        }

        /// <summary>
        /// Works on the chosen reconciliation account instead of the grid row. Here Ctrl alone
        /// opens the unit and a plain double-click opens the account card.
        /// </summary>
        private void Ultimolbl_DoubleClick(object sender, EventArgs e)
        {
            if (Control.ModifierKeys.HasFlag(Keys.Control))
            {
                ShowFinansenhed(PersistentData.AfstemChosenAccount);
                return;
            }
            ShowFinansKontokort(PersistentData.AfstemChosenAccount);
        }

        private void MainForm_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            PersistentData.CallHelp();
        }

        private void MainForm_HelpRequested(object sender, HelpEventArgs a)
        {
            PersistentData.CallHelp();
        }

        private void ShowKladdeInfo()
        {
            // The label is hidden first, so it stays hidden when there are no lines or when the
            // check throws.
            kladdeposterfundetlbl.Visibility = BarItemVisibility.Never;
            try
            {
                if (!BoligHelper.KladdeLinExists())
                {
                    return;
                }
                kladdeposterfundetlbl.Caption = Properties.Resources.MainForm_infotimer_Tick_Der_findes_poster_i_kassekladden;
                kladdeposterfundetlbl.Visibility = BarItemVisibility.Always;
            }
            catch
            {
            }
        }

        private void infotimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while the check runs, so ticks cannot overlap. It is restarted
            // in finally, so polling goes on even after a failure.
            infotimer.Stop();
            try
            {
                ShowKladdeInfo();
            }
            finally
            {
                infotimer.Start();
            }
        }

        /// <summary>
        /// Starts an address lookup for a finance unit and Art, unless the contact dock is hidden.
        /// </summary>
        private void LoadContactInfo(int? finSelskabNr, string art)
        {
            if (kontaktinfopnl.Visibility == DevExpress.XtraBars.Docking.DockVisibility.Hidden)
            {
                return;
            }

            if (!finSelskabNr.HasValue || String.IsNullOrWhiteSpace(art))
            {
                // Resetting LastUsedFinanceUnit to -1 makes sure the next valid unit is not
                // mistaken for a repeat of the last one.
                PersistentData.LastUsedFinanceUnit = -1;
                rightPanel.Visible = false;
                rightPanel.Width = 0;
                rightPanel.Height = 0;
                return;
            }

            // A repeat of the same unit and Art keeps the panel as it is and starts no new lookup.
            if (PersistentData.LastUsedFinanceUnit == finSelskabNr.GetValueOrDefault() &&
                PersistentData.Lastart.Equals(art))
            {
                return;
            }

            PersistentData.LastUsedFinanceUnit = finSelskabNr.Value;
            PersistentData.Lastart = art;

            // The panel stays hidden until AddressDisplayWorkerCompleted fills it with the new
            // result.
            rightPanel.Visible = false;

            PersistentData.BackGroundWorkerHandler.AdrDisplayWorker.FindAdresses(new AdrDisplayData {FinselskabNr = finSelskabNr, Art = art});
           
        }

        /// <summary>
        /// Builds one KontaktInfoUc per address in the worker's AdresseList result. Invoke runs the
        /// rebuild on the panel's UI thread, since this handler is tied to a background worker.
        /// </summary>
        private void AddressDisplayWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {

                rightPanel.Invoke((MethodInvoker)delegate ()
                {
                    int c = 0;
                    int h = 0;
                    rightPanel.Controls.Clear();
                    rightPanel.Width = 0;
                    rightPanel.Height = 0;

                    foreach (var data in (AdresseList)e.Result)
                    {
                        var uc = new KontaktInfoUc(data);
                        c = uc.Width;
                        h = uc.Height;
                        rightPanel.Controls.Add(uc);
                        uc.Dock = DockStyle.Top;
                    }

                    rightPanel.Visible = true;
                    // The size comes from the last control added, with a 5-pixel margin. For
                    // example, three contacts 120 pixels high give a height of 3 × 120 + 5 = 365.
                    // An empty result leaves c and h at 0, so the panel is shown at 5 × 5.
                    rightPanel.Width = c + 5;
                    rightPanel.Height = (h * rightPanel.Controls.Count) + 5;

                    if (!PersistentData.FirstTime)
                    {
                        return;
                    }
                    // Only on the first filled result, the dock width is changed by one pixel and
                    // set back, which raises two size changes on the dock panel. FirstTime is then
                    // cleared so this happens once.
                    kontaktinfopnl.Width = kontaktinfopnl.Width + 1;
                    kontaktinfopnl.Width = kontaktinfopnl.Width - 1;

                    PersistentData.FirstTime = false;
                });
            }
            catch
            {
            }
        }


        /// <summary>
        /// One-shot timer: it stops itself and then loads contact info for the focused row of the
        /// accounts page. Frequent focus changes therefore lead to a single lookup once the timer
        /// fires.
        /// </summary>
        private void contactinfotimer_Tick(object sender, EventArgs e)
        {
            contactinfotimer.Stop();
            if (DevExpressHelper.GetFocusedRowData<BankAccount>(PersistentData.AccountsPage.GridView, out var bankAccount))
            {
                LoadContactInfo(bankAccount.FinSelskabNr, bankAccount.Art);
            }
        }

        private void kontaktinfopnl_VisibilityChanged(object sender, DevExpress.XtraBars.Docking.VisibilityChangedEventArgs e)
        {
            // While ProgramHide is set, visibility changes are not saved as the user's auto-hide
            // preference.
            if (!PersistentData.ProgramHide)
            {
                SystemData.Instance.UserSettings.ContactDockAutoHide = (e.Visibility == DevExpress.XtraBars.Docking.DockVisibility.AutoHide);
            }
        }

        /// <summary>
        /// The owning popup menu of the clicked link is compared by reference. The bank-update menu
        /// syncs with the bank, the auto-rules menu runs auto-posting, and any other menu runs
        /// auto-merge. Holding Shift also posts the auto lines after a merge or bank sync.
        /// </summary>
        private void DoExecuteSync(object linkLinkedObject, SyncLevel level)
        {
            var doBookKeep = Control.ModifierKeys.HasFlag(Keys.Shift);

            if (linkLinkedObject == bankopdaterpm)
            {
                BankSync(level, doBookKeep, DoSmartFetch());
            }
            else if (linkLinkedObject == autoreglerpm)
            {
                AutoBogfor(level);
            }
            else
            {
                AutoMerge(level, doBookKeep);
            }
        }

        private void barButtonItem21_ItemClick(object sender, ItemClickEventArgs e)
        {
            DoExecuteSync(e.Link.LinkedObject, SyncLevel.SelectedAccount);
        }

        private void barButtonItem22_ItemClick(object sender, ItemClickEventArgs e)
        {
            DoExecuteSync(e.Link.LinkedObject, SyncLevel.ChoseAccounts);
        }

        private void barButtonItem41_ItemClick(object sender, ItemClickEventArgs e)
        {
            DoExecuteSync(e.Link.LinkedObject, SyncLevel.Filter);
        }

        private void barButtonItem23_ItemClick(object sender, ItemClickEventArgs e)
        {
            DoExecuteSync(e.Link.LinkedObject, SyncLevel.AllAccounts);
        }

        /// <summary>
        /// Auto-posts for the scope chosen by level: the current account, the selected EAgv rows,
        /// the rows left by the grid filter, or all accounts. The Shift flag plays no part here.
        /// </summary>
        private void AutoBogfor(SyncLevel level)
        {
            switch (level)
            {
                case SyncLevel.SelectedAccount:
                    BogforAutoLinjer();
                    break;
                case SyncLevel.ChoseAccounts:
                    var accounts = PersistentData.GetEmptyExternalAccountList();
                    accounts.AddRange(DevExpressHelper.GetSelectedRowsData<ExternalAccount>(EAgv));
                    AutoBogforAutoLinjerAccounts(accounts);
                    break;
                case SyncLevel.Filter:
                    var accounts2 = PersistentData.GetEmptyExternalAccountList();
                    var filtered = DevExpressHelper.GetFilteredData<ExternalAccount>(EAgv);
                    accounts2.AddRange(filtered);
                    AutoBogforAutoLinjerAccounts(accounts2);
                    break;
                case SyncLevel.AllAccounts:
                    AutoBogforAutoLinjerAllAccount();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
            }
        }

        /// <summary>
        /// Merges for the chosen scope and, when doBookKeep is set, then auto-posts the same scope
        /// in that order. The selected-rows case fills its list from GetEmptyExternalAccountList2,
        /// while the filter case uses GetEmptyExternalAccountList.
        /// </summary>
        private void AutoMerge(SyncLevel level,bool doBookKeep)
        {
            switch (level)
            {
                case SyncLevel.SelectedAccount:
                    AutoMergeChosenAccount();
                    if (doBookKeep)
                    {
                        BogforAutoLinjer();
                    }
                    break;
                case SyncLevel.ChoseAccounts:
                    var accounts = PersistentData.GetEmptyExternalAccountList2();
                    accounts.AddRange(DevExpressHelper.GetSelectedRowsData<ExternalAccount>(EAgv));
                    AutoMergeAccounts(accounts);
                    if (doBookKeep)
                    {
                        AutoBogforAutoLinjerAccounts(accounts);
                    }
                    break;
                case SyncLevel.Filter:
                    var accounts2 = PersistentData.GetEmptyExternalAccountList();
                    var filtered = DevExpressHelper.GetFilteredData<ExternalAccount>(EAgv);
                    accounts2.AddRange(filtered);
                    AutoMergeAccounts(accounts2);
                    if (doBookKeep)
                    {
                        AutoBogforAutoLinjerAccounts(accounts2);
                    }
                    break;
                case SyncLevel.AllAccounts:
                    AutoMergeAccounts();
                    if (doBookKeep)
                    {
                        AutoBogforAutoLinjerAllAccount();
                    }
                    // After merging all accounts, the reconciliation list is rebuilt with the same
                    // account still selected.
                    UpdateAccountListAfstem(GetSelectedAccountId(), false);


                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(level), level, null);
            }

        }

        private void opretPrimoposteringToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The bank opening balance is kept in the label's Tag. A null Tag converts to 0,
                // and a Tag that cannot be converted throws into the catch, which shows the status
                // message.
                var saldo = Convert.ToDecimal(primolblbank.Tag);
                // The opening entry is dated one day before the reconciliation start date, so it
                // falls just before the period.
                OpretPrimoPosteringiKladde(Convert.ToDouble(saldo), PersistentData.AfstemFromDate.AddDays(-1));
            }
            catch
            {
                SetStatusLbl(Properties.Resources.MainForm_opretPrimoposteringToolStripMenuItem_Click_kladdelinjen_kunne_ikke_oprettes, true);
            }
        }

        /// <summary>
        /// Writes a journal line for the chosen reconciliation account with the given amount and
        /// date. Nothing happens without a normal licence. A missing KladdehovedId becomes journal
        /// number 0. A transfer error is shown to the user and no further step runs.
        /// </summary>
        private void OpretPrimoPosteringiKladde(double belob, DateTime dato)
        {
            if (!PersistentData.HasNormalLicense())
            {
                return;
            }

            var account = PersistentData.AfstemChosenAccount;
            var kladdeNr = SystemData.Instance.UserSettings.KladdehovedId ?? 0;
            try
            {
                (new TransferKladdelin(SystemData.Instance)).DoFinans(belob, dato, account, kladdeNr, SystemData.Instance.SystemSetting.BilagsAlias, Properties.Resources.MainForm_OpretPrimoPosteringiKladde_Primopost);
                TryShowBolig();
                SetStatusLbl(Properties.Resources.MainForm_BogforLinjer_Kladdelinjer_overfort_til_kassekladde, true);
            }
            catch(Exception e)
            {
                PersistentData.ShowError(e.Message, true, Properties.Resources.MainForm_BogforLinjer_Fejl_ved_oprettelse_af_kladdelinjer);
            }
        }

        private void opretPrimoDifferencePosteringToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                var bankSaldo = Convert.ToDecimal(primolblbank.Tag);
                var adjustedSaldo = Convert.ToDecimal(primolbl.Tag);
                // Posts only the gap between bank and adjusted opening balance. For example,
                // 1,000.00 and 950.00 give 50.00, and a lower bank balance gives a negative
                // amount.
                var diff = bankSaldo - adjustedSaldo;

                OpretPrimoPosteringiKladde(Convert.ToDouble(diff), PersistentData.AfstemFromDate.AddDays(-1));
            }
            catch
            {
                SetStatusLbl(Properties.Resources.MainForm_uanledtocreatekladdeline, true);
            }
            
        }

        private void reloadbtn_ItemClick(object sender, ItemClickEventArgs e)
        {
            ReloadAll();
        }


        private void BankTransgv_MasterRowGetChildList(object sender, MasterRowGetChildListEventArgs e)
        {
            // Only rows that are BankTransaction objects get a child list.
            if (!(sender is GridView view && view.GetRow(e.RowHandle) is BankTransaction master))
            {
                return;
            }
            // An external transaction is kept when Find on the master's LinkedTransactionIds
            // returns a value equal to its own TransactionId.
            e.ChildList = PersistentData.ExternalTransactionList.Where(bt => bt.TransactionId == master.LinkedTransactionIds.Find(i => i == bt.TransactionId)).ToList();

            if (e.ChildList.Count <= 0)
            {
                // When the cached list gives no children, they are loaded by the master's id from
                // the chosen account's external and link tables.
                e.ChildList = PersistentData.ExternalTransactionList.LoadFromExternalId(master.TransactionId, false, PersistentData.AfstemChosenAccount.ExternalTableName, PersistentData.AfstemChosenAccount.ExternalLinkTableName);
            }
        }

        private void finposgv_DoubleClick(object sender, EventArgs e)
        {
            ShowFinansPost();
        }

        private void GodkendRapportMedNote_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Approves the chosen report account up to the report end date, with a fresh
            // UserMessages to collect messages.
            Godkend(GodkendelseType.GodkendMedNote, PersistentData.AfstemChosenRapAccount, new UserMessages(), PersistentData.ReportToDate, ApproveLevel.Godkendt, false);
        }

        private void GodkendRapportUdenNote_ItemClick(object sender, ItemClickEventArgs e)
        {
            Godkend(GodkendelseType.GodkendUdenNote, PersistentData.AfstemChosenRapAccount, new UserMessages(), PersistentData.ReportToDate, ApproveLevel.Godkendt, false);
        }

        private void GodkendAfstemningMedNote_ItemClick(object sender, ItemClickEventArgs e)
        {
            GodkendtFraAfstem(GodkendelseType.GodkendMedNote, ApproveLevel.Godkendt, true, true);
        }

        private void GodkendAfstemningUdenNote_ItemClick(object sender, ItemClickEventArgs e)
        {
            GodkendtFraAfstem(GodkendelseType.GodkendUdenNote, ApproveLevel.Godkendt, true, true);
        }

        private void EAgv_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            AddressDisplay.DisplayAddress(e, EAgv);
        }

        private void HandleExpand(GridView view, bool expand)
        {
            if (expand)
            {
                ExpandAllRows(view, true);
            }
            else
            {
                view.CollapseAllDetails();
            }
        }

        private void checkButton2_CheckedChanged(object sender, EventArgs e)
        {
            HandleExpand(BankTransgv, checkButton2.Checked);
        }

        private void afstemgroupcontrol_DoubleClick(object sender, EventArgs e)
        {
            SpacePanelsEqually(true);
        }

        /// <summary>
        /// Ctrl shows the balance-confirming items when the menu opens. Editing the balance also
        /// needs the accounts button to be visible.
        /// </summary>
        private void primobankcontextmenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var controll = Control.ModifierKeys.HasFlag(Keys.Control);
            var controlAndBtnKontiVisible = Control.ModifierKeys.HasFlag(Keys.Control) && BtnKonti.Visible;

            // Items for administration
            toolStripSeparator1.Visible = controll;
            bekraeftSaldoToolStripMenuItem.Visible = controll;
            confirmbookkeppbalanceMenuItem.Visible = controll;
            redigerSaldoToolStripMenuItem.Visible = controlAndBtnKontiVisible;
        }

        private void ConfirmSaldo_Click(object sender, EventArgs e)
        {
            UpdateBalance(Convert.ToDecimal(primolblbank.Tag));
        }

        /// <summary>
        /// Saves the given amount as the balance at the selected from-date of the linked account,
        /// after the user confirms. It does nothing when more than one bank account is chosen or
        /// when no EAgv row is focused.
        /// </summary>
        private void UpdateBalance(decimal balance)
        {
            if (PersistentData.AccountsPage.GetChosenBankAccounts().Count > 1)
            {
                return;
            }

            if (!DevExpressHelper.GetFocusedRowData<ExternalAccount>(EAgv, out var externalAccount))
            {
                return;
            }

            var fra = GetSelectedFromDate();

            // The amount is formatted with "#,##0.00", e.g. 1234.5 becomes 1,234.50 under an en-US
            // culture.
            if (Dialogs.QuestionBox(string.Format(Properties.Resources.MainForm_UpdatePrimoSaldo, balance.ToString("#,##0.00"), fra.ToShortDateString()),
                    Properties.Resources.MainForm_UpdatePrimoSaldotitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.OK)
            {
                return;
            }
            try
            {
                // The save comes first, then the cached lists are refreshed and the view updated.
                // A failure anywhere in this sequence shows the error and skips the remaining
                // steps.
                BankAccount.UpdateSaldo(balance, fra, externalAccount.LinkedAccountId);
                RefreshAccountInList(externalAccount);
                UpdateData(new UpdateBehavior());
            }
            catch (Exception ex)
            {
                PersistentData.ShowError(ex.Message, true, Properties.Resources.MainForm_UpdatePrimoSaldotitle);
            }
        }

        private void confirmbookkeppbalanceMenuItem_Click(object sender, EventArgs e)
        {
            UpdateBalance(Convert.ToDecimal(primolbl.Tag));
        }

        /// <summary>
        /// Uses the same guards as UpdateBalance, and also requires BtnKonti to be visible,
        /// matching the context-menu rule. Then it edits the linked bank account and, on OK,
        /// refreshes the accounts view, the cached lists and the data. A null LinkedAccountId goes
        /// to DoKonti as 0.
        /// </summary>
        private void redigerSaldoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (PersistentData.AccountsPage.GetChosenBankAccounts().Count > 1)
            {
                return;
            }

            if (!DevExpressHelper.GetFocusedRowData<ExternalAccount>(EAgv, out var externalAccount))
            {
                return;
            }

            if (!BtnKonti.Visible)
            {
                return;
            }

            var account = PersistentData.ExternalAccountToLinkedBankAccount(externalAccount);

            if (account == null)
            {
                return;
            }

            if (EditAccountDlg.Execute(new List<BankAccount> {account}, true, true, 2, true))
            {
                DoKonti(externalAccount.LinkedAccountId.GetValueOrDefault(), true, false);
                RefreshAccountInList(externalAccount);
                UpdateData(new UpdateBehavior());
            }
        }

        /// <summary>
        /// One-shot timer: ForceInitialize sets up the dock manager before the saved sizes are
        /// applied. Each size is applied only when it is positive, so an unset value keeps the
        /// designer size.
        /// </summary>
        private void dockpanelresizer_Tick(object sender, EventArgs e)
        {
            dockpanelresizer.Stop();
            dockManager1.ForceInitialize();

            if (SystemData.Instance.UserSettings.DetailDockHeight > 0)
            {
                detailsdpnl.Height = SystemData.Instance.UserSettings.DetailDockHeight;
            }

            if (SystemData.Instance.UserSettings.DockWidth > 0)
            {
                dockPanel.Width = SystemData.Instance.UserSettings.DockWidth;
            }

            if (SystemData.Instance.UserSettings.ContactDockWidth > 0)
            {
                kontaktinfopnl.Width = SystemData.Instance.UserSettings.ContactDockWidth;
            }
        }

        private void EAgv_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // e?.Menu also covers a null event argument.
            if (e?.Menu == null)
            {
                return;
            }

            // The grid is stored in Tag so ShowDetails and ShowContacts know which view opened the
            // menu.
            var m = new DXMenuItem(Properties.Resources.MainForm_ShowDetails, ShowDetails) { Tag = sender };
            e.Menu.Items.Add(m);
            // The contacts item is added only when some address functions are configured.
            if (!SystemData.Instance.SystemSetting.AdressFunctions.Any())
            {
                return;
            }
            m = new DXMenuItem(Properties.Resources.MainForm_ShowContacts, ShowContacts) { Tag = sender };
            e.Menu.Items.Add(m);

        }

        /// <summary>
        /// One-shot timer: it stops itself, then shows details for the accounts page grid.
        /// </summary>
        private void detailtimer_Tick(object sender, EventArgs e)
        {
            detailtimer.Stop();

            ShowAccountsDetails(PersistentData.AccountsPage.GridView);
        }
    }
}
