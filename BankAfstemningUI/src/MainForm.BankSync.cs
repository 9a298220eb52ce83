/*
 * Handles the reconciliation screen's bank actions: pulling transactions for one or many accounts,
 * header-button filters, month stepping, row expansion and importing bank files. A sync starts in
 * BankSync(), which reads the modifier keys and picks a SyncLevel. The level overload builds the
 * list of accounts to work on, and the list overload hands it to either the multi-account path or
 * SyncOneAccount. Its finally block then reloads the grids and account state. Filter buttons write
 * flags on PersistentData and then reload, with _internalCheck suppressing repeat reloads. A file
 * import resolves account ids first, then checks the reader's messages, then imports one or all
 * accounts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Components;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using BankFileParser;
using BankFileParser.Models;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.ButtonsPanelControl;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using KonvUiToolbox;
using ApiGateway;
using SystemIO = System.IO;

namespace BankAfstemningUI
{
    public partial class MainForm : RibbonForm
    {
        /// <summary>
        /// Fetches data for a single account and optionally auto-matches it. A null account does
        /// nothing, and the progress panel is not shown. The fetch runs on a pool thread through
        /// Task.Run, so the UI stays responsive; the code after the await runs back on the UI
        /// thread, where the dialogs are shown. The finally block hides the progress panel even if
        /// the fetch throws.
        /// </summary>
        private async Task SyncOneAccount(ExternalAccount selectedAccount, bool doMerge, bool smartFetch = false)
        {
            if (selectedAccount != null)
            {
                StartWorking(Properties.Resources.MainForm_SynkMyAccount_Vent_venligst, Properties.Resources.MainForm_SynkMyAccount_Henter_data___);
                try
                {
                    // A missing LinkedAccountId is passed as 0. The third-from-last flag is the
                    // inverse of the ReserveredePoster setting, so enabling that setting sends
                    // false.
                    var res = await Task.Run(() => PersistentData.BankDataApi.SynchronizeBankAccountDataFromViia(
                                                                          selectedAccount.LinkedAccountId.GetValueOrDefault(),
                                                                          PersistentData.AfstemFromDate, GetPeriodToDateIfSet(),
                                                                          !SystemData.Instance.SystemSetting.ReserveredePoster,
                                                                          Translator.Instance, SystemData.Instance.SystemSetting.HandleDoubleTransactions,
                                                                          SystemData.Instance.SystemSetting.AutoMarkLevels, smartFetch));
                    switch (res)
                    {
                        // A connect user is offered the chance to re-link accounts. Any other user
                        // only gets an error telling them to contact whoever is responsible for
                        // the bank.
                        case SyncResult.LoginFailed:
                            if (SystemData.Instance.ActiveUser.IsConnectUser)
                            {
                                if (KonvUiToolbox.Dialogs.QuestionBox(Properties.Resources.MainForm_barButtonItem19_ItemClick_Login_fejlede__ønsker_du_at_opdatere_tilknyttede_konti__,
                                    Properties.Resources.MainForm_SynkMyAccount_Fejl_ved_hent___,
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                                {
                                    PersistentData.AccountsPage.HandleNewAccounts(Properties.Resources.MainForm_Genopret);
                                }
                            }
                            else
                            {
                                PersistentData.ShowError(Properties.Resources.MainForm_barButtonItem19_ItemClick_Login_til_bank_fejlede__kontakt_bankansvarlig__, true, Properties.Resources.MainForm_SynkMyAccount_Fejl_ved_hent___);
                            }
                            break;
                        case SyncResult.NoNewData:
                            KonvUiToolbox.Dialogs.ShowBox(string.Format(Properties.Resources.MainForm_barButtonItem19_ItemClick_Der_blev_ikke_fundet_nye_data___0_Obs__Hvis_der_er_nye_data_i_banken__så_prøv_at_forbinde_til_kontoen_igen_,
                                                                                            Environment.NewLine),
                                Properties.Resources.MainForm_SynkMyAccount_Ingen_nye_data___,
                                MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                            break;
                        // A general failure shows the same message as a failed login for a
                        // non-connect user.
                        case SyncResult.Failed:
                            PersistentData.ShowError(Properties.Resources.MainForm_barButtonItem19_ItemClick_Login_til_bank_fejlede__kontakt_bankansvarlig__, true, Properties.Resources.MainForm_SynkMyAccount_Fejl_ved_hent___);
                            break;
                        case SyncResult.AccountLocked:
                            DoShowSyncInfo(Properties.Resources.MainForm_SynkMyAccount_AccountLocked, true);
                            break;
                        case SyncResult.Success:
                        default:
                            break;
                    }

                    // Auto-matching runs only after a successful fetch. NoNewData, Failed,
                    // LoginFailed and AccountLocked skip it, even when doMerge is true.
                    if (res == SyncResult.Success && doMerge)
                    {
                        Working(progressPanel1.Caption, string.Format(Properties.Resources.MainForm_SynkMyAccount_Automatch__0_, selectedAccount.Name), true);
                        AutoMergeTransaction(PersistentData.ExternalAfstemAccountList, selectedAccount, true);
                    }
                }
                finally
                {
                    progresspanel.Visible = false;
                }                
            }
        }

        /// <summary>
        /// Control picks the sync level: with Control held, every account in the list is synced;
        /// without it, only the chosen account. Shift independently turns on auto-matching. For
        /// example, Ctrl+Shift+click syncs all accounts and merges each.
        /// </summary>
        private void BankSync()
        {
            var isControl = (ModifierKeys & Keys.Control) == Keys.Control;
            var isShift = (ModifierKeys & Keys.Shift) == Keys.Shift;
            if (isControl)
            {
                BankSync(SyncLevel.All, isShift, DoSmartFetch());
            }
            else
            {
                BankSync(SyncLevel.Single, isShift, DoSmartFetch());
                SetStatusLbl(Properties.Resources.MainForm_SynkMyAccount_Data_opdateret, true);
            }
        }

        /// <summary>
        /// Routes by list size. An empty list returns at once. One account goes through
        /// SyncOneAccount with its own dialogs, and two or more go to SynkMyAccount.
        /// </summary>
        private async Task BankSync(ExternalAccountList accounts, bool doMerge, bool smartFetch = false)
        {
            if (accounts.Count <= 0) return;

            if (accounts.Count > 1)
            { 
                
                await SynkMyAccount(accounts, doMerge, smartFetch);
            }
            else
            {
                await SyncOneAccount(accounts[0], doMerge, smartFetch);
            }                     
        }

        /// <summary>
        /// Locks reconciliation for the duration of the sync and builds the working list from the
        /// level. Single uses the chosen account, SelectedRows the selected grid rows, and Filtered
        /// the rows left by the grid filter. All passes the full external list unchanged.
        /// Everything after the sync is in finally, so the grids are reloaded and reconciliation
        /// unlocked even if a sync throws.
        /// </summary>
        private async void BankSync(SyncLevel level, bool doMerge, bool smartFetch = false)
        {
            LockAfstemning();
            var workList = PersistentData.ExternalAfstemAccountList;
            try
            {                
                // The dates are set before any list is built, because the sync reads
                // PersistentData.AfstemFromDate and the period end.
                SetDates();
                switch (level)
                {
                    case SyncLevel.Single:
                        workList = PersistentData.GetEmptyExternalAccountList();
                        workList.Add(PersistentData.AfstemChosenAccount);
                        await BankSync(workList, doMerge, smartFetch);
                        break;
                    case SyncLevel.SelectedRows:                        
                        workList = PersistentData.GetEmptyExternalAccountList();
                        workList.AddRange(DevExpressHelper.GetSelectedRowsData<ExternalAccount>(EAgv));
                        await BankSync(workList, doMerge, smartFetch);
                        break;
                    case SyncLevel.Filtered:
                        workList = PersistentData.GetEmptyExternalAccountList();                        
                        var filtered = DevExpressHelper.GetFilteredData<ExternalAccount>(EAgv);
                        workList.AddRange(filtered);
                        await BankSync(workList,doMerge, smartFetch);
                        break;
                    case SyncLevel.All:
                        await BankSync(PersistentData.ExternalAfstemAccountList, doMerge, smartFetch);
                        break;
                    default:
                        // An undefined level still runs the finally block, so the form is unlocked
                        // before the exception propagates.
                        throw new ArgumentOutOfRangeException(nameof(level), level, null);
                }
            }
            finally
            {
                UpdateData(new UpdateBehavior());
                SetStatusLbl(Properties.Resources.MainForm_SynkMyAccount_Data_opdateret, true);
                // Multi-account levels reload the whole visible account list. Single only
                // refreshes the one account, by LinkedAccountId, and uses -1 when no account is
                // chosen or it has no linked id.
                if (level != SyncLevel.Single)
                {
                    //opdater igen
                    PersistentData.ReLoadVisibleBankAccountList(false, LinkedIdChanged, false, false);
                }
                else
                {
                    //virker kun på den ene
                    var ind = PersistentData.AfstemChosenAccount?.LinkedAccountId ?? -1;
                    PersistentData.VisibleBankAccountList.RefreshAccount(ind);
                }
                //helt sikkert:
                HandleAdditionalBankData(PersistentData.VisibleBankAccountList);

                if (PersistentData.AfstemChosenAccount != null)
                {
                    // For the All level, workList is still
                    // PersistentData.ExternalAfstemAccountList, because only the other levels
                    // replace it.
                    HandleExternalAfstemAccountList(workList);
                }

                PersistentData.CheckKontoAlarm(PersistentData.AllExternalAccounts);
                EAgv.RefreshData();
                UnlockAfstemning();
                SetAccountLabel();
            }
        }      

        /// <summary>
        /// Smart fetch needs both the system-wide setting and the checkbox. Either one being off
        /// gives false.
        /// </summary>
        private bool DoSmartFetch()
        {
            return SystemData.Instance.SystemSetting.SmartFetch && SmartFetchChk.Checked;
        }

        /// <summary>
        /// Marks which popup commands are the defaults by giving them a small icon. Items 26 and 47
        /// are always marked. Items 40 and 38 are mutually exclusive: item 40 is marked when the
        /// user setting GodkendUdenNote is on, otherwise item 38. The report page then applies its
        /// own defaults.
        /// </summary>
        private void HandleDefaultsPopupItems()
        {
            SetDefault(barButtonItem26, true);
            SetDefault(barButtonItem47, true);
            if (SystemData.Instance.UserSettings.GodkendUdenNote)
            {
                SetDefault(barButtonItem40, true);
                SetDefault(barButtonItem38, false);
            }
            else
            {
                SetDefault(barButtonItem40, false);
                SetDefault(barButtonItem38, true);
            }
            BankAfstemningUI.Cache.PersistentData.ReportPage.HandleDefaultsPopupItems();
        }

        /// <summary>
        /// A default gets the clock SVG at 6×6 pixels. A non-default has its SVG cleared, leaving
        /// no icon at all.
        /// </summary>
        private void SetDefault(BarButtonItem button, bool setDefault)
        {
            if (setDefault)
            {
                button.ImageOptions.SvgImage = BankAfstemningUI.Properties.Resources.appointmentnightclock;
                button.ImageOptions.SvgImageSize = new Size(6, 6);
            }
            else
            {
                button.ImageOptions.SvgImage = null; 
            }
        }

        private void barButtonItem19_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Clicks from an item that has no visible link in the ribbon are ignored.
            if (e.Item.GetVisibleLinks().Count == 0) return;

            BankSync();
        }

        private void groupControl1_CustomButtonChecked(object sender, BaseButtonEventArgs e)
        {
            
            SetAfstemteFilter(true);
        }

        private void groupControl1_CustomButtonUnchecked(object sender, BaseButtonEventArgs e)
        {
            SetAfstemteFilter(false);
        }

        /// <summary>
        /// Only the flag and the grid refresh change here. The data is not reloaded, so the grid
        /// re-evaluates its rows against the new flag.
        /// </summary>
        private void SetAfstemteFilter(bool visAfstemte)
        {            
            BankAfstemningUI.Cache.PersistentData.ShowAfstemteAccounts = visAfstemte;
            EAgv.RefreshData();
        }
       

        /// <summary>
        /// Sets header buttons 1 to 3 (collection indexes) to the same state as the "all" button.
        /// While _internalCheck is true, the check and uncheck handlers still update their flags
        /// but skip UpdateData, so toggling three buttons does not cause three reloads. The finally
        /// block resets the flag even if a cast fails.
        /// </summary>
        private void CheckExternalGcButtons(bool isChecked)
        {
            _internalCheck = true;
            try
            {
                ((GroupBoxButton)externalgc.CustomHeaderButtons[1]).Checked = isChecked;
                ((GroupBoxButton)externalgc.CustomHeaderButtons[2]).Checked = isChecked;
                ((GroupBoxButton)externalgc.CustomHeaderButtons[3]).Checked = isChecked;
            }
            finally
            {
                _internalCheck = false;
            }
        }

        private void externalgc_CustomButtonChecked(object sender, BaseButtonEventArgs e)
        {
            // Button tags 1 to 3 each control one transaction category. Tag 4 sets all of them,
            // including duplicates, which has no button of its own, and mirrors its state onto the
            // other buttons.
            switch (Convert.ToInt32(e.Button.Tag))
            {
                case 1:
                    PersistentData.ShowAfstemteTransactions = true;
                    break;
                case 2:
                    PersistentData.ShowSkalIkkeAfstemmesTransactions = true;
                    break;
                case 3:
                    PersistentData.ShowTilbageForteTransactions = true;
                    break;
                case 4:
                    PersistentData.ShowAfstemteTransactions = true;
                    PersistentData.ShowSkalIkkeAfstemmesTransactions = true;
                    PersistentData.ShowTilbageForteTransactions = true;
                    PersistentData.ShowDupleTransactions = true;
                    CheckExternalGcButtons(true);
                    break;
                default:
                    break;
            }

            // Handlers raised from inside CheckExternalGcButtons stop here. The outer tag-4
            // handler runs after the flag is reset, so exactly one reload follows. For example,
            // checking tag 4 sets four flags, checks buttons 1 to 3 without reloading, then
            // reloads once.
            if (_internalCheck) return;

            UpdateData(new UpdateBehavior());
        }

        private void externalgc_CustomButtonUnchecked(object sender, BaseButtonEventArgs e)
        {
            switch (Convert.ToInt32(e.Button.Tag))
            {
                case 1:
                    PersistentData.ShowAfstemteTransactions = false;
                    break;
                case 2:
                    PersistentData.ShowSkalIkkeAfstemmesTransactions = false;
                    break;
                case 3:
                    PersistentData.ShowTilbageForteTransactions = false;
                    break;
                case 4:
                    PersistentData.ShowAfstemteTransactions = false;
                    PersistentData.ShowSkalIkkeAfstemmesTransactions = false;
                    PersistentData.ShowTilbageForteTransactions = false;
                    PersistentData.ShowDupleTransactions = false;
                    CheckExternalGcButtons(false);
                    break;
                default:
                    break;
            }
            // Same suppression as in the checked handler. Clearing tag 4 ends in a single reload.
            if (_internalCheck) return;

            UpdateData(new UpdateBehavior());
        }

        private void groupControl2_CustomButtonClick(object sender, BaseButtonEventArgs e)
        {
            // Only the button tagged 1 does anything, reloading the data and updating the status
            // label. Other tags are ignored.
            switch (Convert.ToInt32(e.Button.Tag))
            {                
                case 1:
                    UpdateData(new UpdateBehavior());                    
                    SetStatusLbl(Properties.Resources.MainForm_SynkMyAccount_Data_opdateret, true);
                    break;
                default:                    
                    break;
            }
        }

        private void groupControl1_CustomButtonClick(object sender, BaseButtonEventArgs e)
        {
            switch (Convert.ToInt32(e.Button.Tag))
            {                
                // The current selection's account id is passed along so the list update can take
                // it into account. Tag 1 has no action here; the checked and unchecked handlers
                // use it for the reconciled-accounts filter.
                case 0: // Opdater bankkonti
                    UpdateEaAccountList(true, false, GetSelectedAccountId());
                    break;
                case 2: //Opdater synlige i listen
                    UpdateAttuned(MakeUpdateListFromAccountsStartWithVisible(), PersistentData.AfstemFromDate, PersistentData.AfstemToDate, true);
                    break;
                case 3:
                    UpdateAttuned(MakeUpdateListFromAccounts(PersistentData.AfstemChosenAccount), PersistentData.AfstemFromDate, PersistentData.AfstemToDate, true);                    
                    break;
            }           
        }

        private void MainForm_Shown(object sender, EventArgs e)
        {            
            // Runs on first show. It applies colour and language after the window has been placed.
            this.EnsureFormIsVisible(1600, 800);
            ChangeFormColor();
            Program.SetLanguage();
        }

        private void ExternalTransgv_CustomDrawEmptyForeground(object sender, CustomDrawEventArgs e)
        {
            checkRemaining.Text = string.Empty;
        }

        private void BankTransgv_CustomDrawEmptyForeground(object sender, CustomDrawEventArgs e)
        {
            checkRemaining.Text = string.Empty;
        }

        /// <summary>
        /// When the VisAltidTidligerePoster system setting is on, earlier unreconciled postings are
        /// always fetched and the header button is ignored. Otherwise the button's checked state
        /// decides, and an undetermined state counts as false.
        /// </summary>
        private bool FetchOldNotAfstemte()
        {
            if (SystemData.Instance.SystemSetting.VisAltidTidligerePoster) return true;

            return banktranslistgc.CustomHeaderButtons[0].IsChecked.GetValueOrDefault();
        }


        private void groupControl2_CustomButtonChecked(object sender, BaseButtonEventArgs e)
        {
           var b=Convert.ToInt32(e.Button.Tag);
            // Tag 3 reloads only when the CheckGamlePoster system setting is on. Tag 2 changes the
            // duplicate filter and refreshes just the bank transaction grid, with no reload.
            if (b == 3 && SystemData.Instance.SystemSetting.CheckGamlePoster)
            {
                UpdateData(new UpdateBehavior());
                SetStatusLbl(Properties.Resources.MainForm_SynkMyAccount_Data_opdateret, true);
            }
            
            if (b == 2)
            {
                PersistentData.ShowDuplicates = true;
                BankTransgv.RefreshData();
            }
        }

        private void groupControl2_CustomButtonUnchecked(object sender, BaseButtonEventArgs e)
        {
            switch (Convert.ToInt32(e.Button.Tag))
            {
                case 2:
                    PersistentData.ShowDuplicates = false;
                    BankTransgv.RefreshData();
                    break;
                case 3:
                    if (SystemData.Instance.SystemSetting.CheckGamlePoster)
                    {
                        UpdateData(new UpdateBehavior());
                        SetStatusLbl(Properties.Resources.MainForm_SynkMyAccount_Data_opdateret, true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Starts a server-side sync for the active user's group on a pool thread. The task is
        /// neither awaited nor inspected, so its result and any exception are not seen by the form.
        /// </summary>
        private void ForceBankSync()
        {
            Task.Run(() => PersistentData.BankDataApi.SynkBankMedViia(SystemData.Instance.ActiveUser.DsGruppeid));
        }

        /// <summary>
        /// Month stepping applies to the reconciliation tab or the report tab. On any other tab it
        /// does nothing.
        /// </summary>
        private void PriorMonth()
        {
            if (pagestc.SelectedTabPage == afstemtp)
            {
                PriorMonthAfstem();
            }
            else if (pagestc.SelectedTabPage == afstemraptp)
            {
                PersistentData.ReportPage.PriorMonthRpt();
            }
        }

        private void NextMonth()
        {
            if (pagestc.SelectedTabPage == afstemtp)
            {
                NextMonthAfstem();
            }
            else if (pagestc.SelectedTabPage == afstemraptp)
            {
                PersistentData.ReportPage.NextMonthRpt();
            }
        }

        private void PriorMonthAfstem()
        {
            // The timer is stopped before the dates change and started again afterwards, which
            // restarts its countdown. Several quick clicks therefore move the dates several months
            // but trigger only one account-list update, after the last click.
            UpdateEaAccountListTimer.Stop();
            SetAfstemDates(DateHelper.GetActualPriorDate(GetSelectedFromDate()), DateHelper.GetActualPriorDate(GetSelectedToDate()));

            UpdateEaAccountListTimer.Start();            
        }

        private void NextMonthAfstem()
        {
            UpdateEaAccountListTimer.Stop();
            SetAfstemDates(DateHelper.GetActualNextDate(GetSelectedFromDate()), DateHelper.GetActualNextDate(GetSelectedToDate()));

            UpdateEaAccountListTimer.Start();
        }

        /// <summary>
        /// Stopping first makes the timer fire only once per Start.
        /// </summary>
        private void UpdateEaAccountListTimer_Tick(object sender, EventArgs e)
        {
            UpdateEaAccountListTimer.Stop();
            UpdateEaAccountList(true, false, GetSelectedAccountId());
        }

        private void SetAfstemDates(DateTime from, DateTime to)
        {
            // _updatePending stays true while both editors are assigned and while DoEvents runs
            // the change events they queue. The finally block clears the flag even if an
            // assignment throws.
            _updatePending = true;
            try
            {
                fromDate.EditValue = from;
                toDate.EditValue = to;
                Application.DoEvents();
            }
            finally
            {
                _updatePending = false;
            }
        }

        private void BtnAfstemningOpdater_ItemClick_1(object sender, ItemClickEventArgs e)
        {
            if (e.Item.GetVisibleLinks().Count == 0) return;

            // The two tab checks are independent ifs, but only one can match, since a single tab
            // is selected.
            if (pagestc.SelectedTabPage == afstemtp)
            {
                UpdateData(new UpdateBehavior());
            }

            if (pagestc.SelectedTabPage == afstemraptp)
            {
                ShowSelectedRap(true);
            }
        }

        /// <summary>
        /// Only row index 20 qualifies. During ExpandAllRows the UI gets one repaint, after the
        /// twenty-first row, and none after that.
        /// </summary>
        static bool ShouldExpandRepaint(int input)
        {
            return input == 20;
        }

        /// <summary>
        /// Expands or collapses each master row by its data row index, from 0 to DataRowCount − 1.
        /// The status text is cleared in finally, even if expansion fails partway.
        /// </summary>
        public void ExpandAllRows(GridView view, bool expand)
        {
            SetStatusLbl(Properties.Resources.MainForm_ExpandAllRows_Udvider_alle_detaljer___, false);
            try
            {
                var max = view.DataRowCount;
                for (int i = 0; i < max; i++)
                {
                    view.SetMasterRowExpanded(i, expand);
                    if (ShouldExpandRepaint(i)) Application.DoEvents();
                }                
            }
            finally
            {
                SetStatusLbl("", false);
            }

        }

        private void checkButton1_CheckedChanged(object sender, EventArgs e)
        {            
            HandleExpand(ExternalTransgv, checkButton1.Checked);
        }
        private void barButtonItem24_ItemClick(object sender, ItemClickEventArgs e)
        {
            PriorMonth();
        }
        private void barButtonItem25_ItemClick(object sender, ItemClickEventArgs e)
        {
            NextMonth();
        }

        /// <summary>
        /// Copies the InfoType, Message, MessageInt and Title of each file message into a new
        /// UserMessage. An empty input gives an empty list.
        /// </summary>
        private UserMessages ConvertToInfoMessages(FileInfoMessages messages)
        {
            var r = new UserMessages();
            foreach (var m in messages)
            {
                r.Add(new UserMessage
                          {
                              InfoType = m.InfoType,
                              Message = m.Message,
                              MessageInt = m.MessageInt,
                              Title = m.Title
                          });
            }
            return r;
        }

        /// <summary>
        /// If the reader reported no errors, its messages are still logged against the account info
        /// under a label built from the file name, and false is returned. If it reported errors,
        /// all messages are shown in a dialog and true is returned, which makes the caller stop the
        /// import.
        /// </summary>
        private bool HasErrors(ReadFileResult ku, string filename)
        {
            if (!ku.InfoMessages.HasError())
            {
                PersistentData.AddToAccInfoMessage(ConvertToInfoMessages(ku.InfoMessages), string.Format(Properties.Resources.MainForm_HasErrors_ReadfileList, filename), false);
                return false;
            }

            InfoMessageUc.ShowInfoDialog(Properties.Resources.MainForm_DofilImport_Indlasningsfejl, ConvertToInfoMessages(ku.InfoMessages));
            return true;
        }


        private DialogResult HandleAccountId(ReadFileResult ku, BankAccount bank)
        {
            // Accounts in the file that carry no external id get one looked up from the visible
            // bank accounts by bank code and account number. Only the properties are changed, not
            // the sequence, so editing inside the loop is allowed.
            foreach (var foundAccounts in ku.Accounts.Where(foundAccounts => string.IsNullOrWhiteSpace(foundAccounts.ExternalId)))
            {
                foundAccounts.ExternalId = PersistentData.VisibleBankAccountList.GetBankAccountId(
                    foundAccounts.BankCode, foundAccounts.AccountNumber).ToString();
            }

            // The result is No unless a multi-account file is answered otherwise. The callers
            // import every account of the file on Yes, only the selected one on No, and nothing
            // on Cancel.
            var res = DialogResult.No;
            // A file with several accounts only asks the question. Per-account matching against
            // the selected bank account happens only for a file with one account.
            if (ku.MultipleAccounts)
            {
                res = Dialogs.QuestionBox(Properties.Resources.Filen_indeholder_flere_konti__skal_alle_konti_indlases,
                                          Properties.Resources.MainForm_DofilImport_Flere_konti___,
                                          MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                                          MessageBoxDefaultButton.Button1);
            }
            else
            {
                var foundAccount = ku.Accounts.FirstOrDefault();

                // A file with no accounts returns No without matching anything.
                if (foundAccount == null)
                    return res;

                HandleSingleAccount(ku, bank, foundAccount);
            }

            return res;
        }

        /// <summary>
        /// Decides which bank account a file's single account belongs to. A positive external id,
        /// from the file or from the earlier lookup, is kept. If the file has neither bank code nor
        /// account number, the selected bank's id is used. If it has only one of the two, that
        /// value is compared with the bank's, using "0" as the fill string and ignoring case, and
        /// the bank id is used on a match. A mismatch leaves the id unchanged and shows no dialog.
        /// If it has both values, the user is always asked.
        /// </summary>
        private static void HandleSingleAccount(ReadFileResult ku, BankAccount bank, FileBankAccount foundAccount)
        {
            if (!string.IsNullOrWhiteSpace(foundAccount.ExternalId) && Convert.ToInt32(foundAccount.ExternalId) > 0)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(foundAccount.BankCode) &&
                string.IsNullOrWhiteSpace(foundAccount.AccountNumber))
            {
                foundAccount.ExternalId = bank.AccountId.ToString();
                return;
            }

            if (string.IsNullOrWhiteSpace(foundAccount.BankCode))
            {
                if (FillStringCompare.IsFillStringEqual(bank.AccountNumber, foundAccount.AccountNumber, "0",
                                                        StringComparison.InvariantCultureIgnoreCase))
                {
                    foundAccount.ExternalId = bank.AccountId.ToString();
                    return;
                }
            }
            else if (string.IsNullOrWhiteSpace(foundAccount.AccountNumber))
            {
                if (
                    FillStringCompare.IsFillStringEqual(bank.BankCode, foundAccount.BankCode, "0",
                                                        StringComparison.InvariantCultureIgnoreCase))
                {
                    foundAccount.ExternalId = bank.AccountId.ToString();
                    return;
                }
            }
            else
            {
                HandleSingleAccountDialog(ku, bank, foundAccount);
            }
        }

        /// <summary>
        /// Yes assigns the selected bank's id. No adds an error to the reader's messages, so the
        /// caller's HasErrors check then reports it and cancels the import.
        /// </summary>
        private static void HandleSingleAccountDialog(ReadFileResult ku, BankAccount bank,
                                                      FileBankAccount foundAccount)
        {
            if (Dialogs.QuestionBox(Properties.Resources.MainForm_HandleAccountId_Bankdoesnotmatchquest, Properties.Resources.MainForm_HandleAccountId_Kontofejl,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) ==
                DialogResult.Yes)
            {
                foundAccount.ExternalId = bank.AccountId.ToString();
            }
            else
            {
                ku.InfoMessages.AddError(Properties.Resources.MainForm_HandleAccountId_Kontofejl, Properties.Resources.MainForm_HandleAccountId_Bankdoesnotmatch, -1);
            }
        }

        /// <summary>
        /// An account with no linked bank account, or no account at all, imports nothing. The
        /// reader is given the account's registration and account numbers and the account's file
        /// type.
        /// </summary>
        private void DoExternalFileImport(ExternalAccount account, string filename)
        {
            if (account == null) return;

            var bank = PersistentData.ExternalAccountToLinkedBankAccount(account);
            if (bank == null) return;

            var ku = new BankFileReader(account.ReconciliationFileBankType, filename)  { BankRegNr = account.BankCode, BankKontoNr = account.AccountNumber}.Execute(false);
            
            // Account ids are resolved before the error check, so an error added by a refused
            // account-mismatch dialog stops the import.
            var res=HandleAccountId(ku, bank);

            if (HasErrors(ku, filename)) return;

            // No imports only the selected account. Yes imports every account in the file. Cancel
            // matches neither branch, so nothing is imported, although the messages were already
            // handled by HasErrors.
            if (res == DialogResult.No) {
                ExternalFileImportOneAccount(ku, account);
            }
            if (res == DialogResult.Yes) {
                FileImportMultipleAccounts(false, ku, bank);
            }
        }
    }
}
