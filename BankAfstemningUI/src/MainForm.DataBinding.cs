/*
 * Drives the main form's page navigation, its startup checks on system and user settings, its grid
 * setup and layout storage, and the binding of the account and transaction grids. All state is
 * shared through PersistentData and SystemData.Instance, so page switches, date changes and
 * reloads act on the same account and transaction lists. At startup, settings are checked in a
 * fixed order. System note types come first, then the user's draft header, then the bank accounts,
 * and each missing value is filled from a suggestion or a modal dialog. Grid rebinding is guarded
 * by begin/end pairs, and nested calls are counted so that only the outermost pair detaches and
 * reattaches a data source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Integration;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Components;
using BankAfstemningUI.DisplayClasses;
using BankAfstemningUI.Properties;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.ButtonsPanelControl;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using KonvUiToolbox;

namespace BankAfstemningUI
{
    public partial class MainForm : RibbonForm
    {
        /// <summary>
        /// Always switches to the reconcile page, even for an empty list, then focuses the row in
        /// EAgv whose FinSelskabNr matches the first entry. The null check covers a list whose
        /// first element is null.
        /// </summary>
        private void ShowSelectedAttuned(object sender, List<FinansenhedsData> e)
        {
            ShowPage(PersistentData.Pages.ReConciliate);
            if (e.Any())
            {
                FinansenhedsData data = e.FirstOrDefault();
                if (data != null) SetSelectedAccountId(EAgv, data.Finselskabnr, "FinSelskabNr", true);
            }
        }

        /// <summary>
        /// The alarm list is not read; the handler only opens the accounts page, and only when the
        /// accounts ribbon button is visible.
        /// </summary>
        private void ShowSelectedAlarms(object sender, List<AlarmData> e)
        {
            if (BtnKonti.Visible) ShowPage(PersistentData.Pages.Accounts);
        }

        private void DoVelkomst()
        {
            PersistentData.StartPage.UpdateData();
        }

        /// <summary>
        /// A suggestion of zero or less means none was found, and nothing is changed or saved.
        /// Otherwise the same value goes into both NoteType and LikvidNoteType, and the settings
        /// are written to the database at once.
        /// </summary>
        private static void TryFetchDefaultSystemData()
        {
            int noteType = BoligHelper.GetNoteTypeForslag();
            if (noteType <= 0) return;
            SystemData.Instance.SystemSetting.NoteType = noteType;
            SystemData.Instance.SystemSetting.LikvidNoteType = noteType;
            new SystemSettingsLoader<SystemSettings>(SystemData.Instance.ValdafenDb).Save(SystemData.Instance.SystemSetting);
        }

        /// <summary>
        /// Both note types must be non-zero; a negative value passes this check.
        /// </summary>
        private static bool IsSystemSettingsOk()
        {
            return SystemData.Instance.SystemSetting.NoteType != 0 && SystemData.Instance.SystemSetting.LikvidNoteType != 0;
        }

        /// <summary>
        /// Like the system variant: a non-positive suggestion is ignored, and a positive one is
        /// stored and saved for the active user.
        /// </summary>
        private static void TryFetchDefaultUserData()
        {
            int kladdeHovedId = BoligHelper.GetKladdeHovedIdForslag();
            if (kladdeHovedId <= 0) return;
            SystemData.Instance.UserSettings.KladdehovedId = kladdeHovedId;
            SystemData.Instance.UserSettings.Save(SystemData.Instance.ValdafenDb, SystemData.Instance.ActiveUser);
        }

        private static bool IsUserSettingsOk()
        {
            // A null KladdehovedId counts as 0 and is treated as missing.
            return SystemData.Instance.UserSettings.KladdehovedId.GetValueOrDefault() != 0;
        }

        /// <summary>
        /// Runs only with a normal license. System settings are handled first. ShowSystemSettings
        /// runs whenever they were incomplete on entry, even if the suggested defaults filled them.
        /// The user part returns early when a draft header is already set, and otherwise reloads
        /// user settings after the default or the dialog.
        /// </summary>
        private void EnsureUserSettings()
        {
            if (!PersistentData.HasNormalLicense()) return;

            if (!IsSystemSettingsOk())
            {
                // Defaults are tried first; the dialog only appears when the suggestion also
                // leaves a note type at 0.
                TryFetchDefaultSystemData();
                if (!IsSystemSettingsOk())
                    HandleSystemSettingsAsDialog();
                ShowSystemSettings();
            }

            if (IsUserSettingsOk()) return;
            TryFetchDefaultUserData();
            if (!IsUserSettingsOk())
                HandleUserSettingsAsDialog();
            ReloadUserSettings();
        }

        /// <summary>
        /// Closes the splash form, then shows the system settings control modally. Saving happens
        /// only through the OnSaveSettings event handled by SaveSystemSettings. The height is fixed
        /// at 800, and the width is the control's width plus the dialog margin.
        /// </summary>
        private void HandleSystemSettingsAsDialog()
        {
            Program.SplashForm.Close();
            var dialog = new UcDialog
            {
                Text = Resources.MainForm_HandleSystemSettingsAsDialog_System_opsatning,
                FormBorderStyle = FormBorderStyle.Sizable,
                StartPosition = FormStartPosition.CenterParent
            };
            var content = new SystemSettingsUc();
            content.ActivatePanel();
            content.OnSaveSettings += SaveSystemSettings;
            dialog.Height = 800;
            dialog.Width = content.Width + dialog.WidthMargin;
            content.Dock = DockStyle.Fill;
            dialog.Controls.Add(content);
            content.BringToFront();
            content.Focus();
            dialog.ShowDialog();
        }

        /// <summary>
        /// Shows the user settings control modally, with save and cancel routed through events.
        /// ReloadUserSettings runs after the dialog closes whatever the outcome, so the form
        /// reflects what the dialog stored.
        /// </summary>
        private void HandleUserSettingsAsDialog()
        {
            Program.SplashForm.Close();
            var dialog = new UcDialog
            {
                Text = Resources.MainForm_HandleUserSettingsAsDialog_Bruger_opsatning,
                FormBorderStyle = FormBorderStyle.Sizable,
                StartPosition = FormStartPosition.CenterParent,
                Prefix = "usersettingsdialog"
            };
            var content = new UserSettingsUc(true);
            content.OnSaveSettings += SaveUserSettings;
            content.OnCancelSettings += CancelUserSettings;

            dialog.Height = content.Height + dialog.HeightMargin;
            dialog.Width = content.Width + dialog.WidthMargin;
            content.Dock = DockStyle.Fill;
            dialog.Controls.Add(content);
            content.BringToFront();
            content.Focus();
            dialog.ShowDialog();
            ReloadUserSettings();
        }

        /// <summary>
        /// EnsureUserSettings runs first, so settings exist before any account handling. Because of
        /// short-circuiting, the question is only asked when no bank accounts exist and the
        /// accounts button is visible. Only a Yes answer opens the accounts page with a forced
        /// reload and starts creating new accounts.
        /// </summary>
        private void EnsureSystemSettings()
        {
            EnsureUserSettings();
            if (BankAfstemning.Models.BankAccount.AnyBankAccounts() || !BtnKonti.Visible || Dialogs.QuestionBox(Resources.MainForm_EnsureSystemSettings_Der_er_ingen_bankkonti_tilknyttet__onsker_du_at_tilknytte_nye_konti_nu__, Resources.MainForm_EnsureSystemSettings_Ingen_bankkonti_fundet, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                return;
            DoKonti(-1, true, true);
            PersistentData.AccountsPage.HandleNewAccounts(Resources.MainForm_OpretKonti);
        }
        


        /// <summary>
        /// All five grid views are held in BeginUpdate while selection options and columns are set,
        /// and the finally block ends every update even if column creation throws. The report and
        /// accounts pages are initialised only after the grids are released.
        /// </summary>
        private void DoInit()
        {
            EAgv.BeginUpdate();
            ExternalTransgv.BeginUpdate();
            Matchgv.BeginUpdate();
            finposgv.BeginUpdate();
            BankTransgv.BeginUpdate();
            try
            {
                // The header button tagged 1 shows the inverse of SkjulAfstemte, so it is checked
                // when reconciled accounts are shown. Convert.ToInt32 turns a null Tag into 0, so
                // untagged buttons are skipped.
                for (int i = 0; i < afstemaccountgc.CustomHeaderButtons.Count; i++)
                {
                    if (Convert.ToInt32(((GroupBoxButton)afstemaccountgc.CustomHeaderButtons[i]).Tag) == 1)
                    {
                        ((GroupBoxButton)afstemaccountgc.CustomHeaderButtons[i]).Checked = !SystemData.Instance.UserSettings.SkjulAfstemte;
                    }
                }

                // The header button tagged 2 takes its visibility from VisDubletKnap and its
                // checked state from VisAltidDubletMatch.
                for (int i = 0; i < banktranslistgc.CustomHeaderButtons.Count; i++)
                {
                    if (Convert.ToInt32(((GroupBoxButton)banktranslistgc.CustomHeaderButtons[i]).Tag) == 2)
                    {
                        GroupBoxButton button = (GroupBoxButton)banktranslistgc.CustomHeaderButtons[i];
                        button.Visible = SystemData.Instance.UserSettings.VisDubletKnap;
                        button.Checked = SystemData.Instance.UserSettings.VisAltidDubletMatch;
                    }
                }

                // With checkbox selection, ValgtVedLinjeKlik decides whether a click outside the
                // checkbox resets the selection. The row-select branch leaves that option
                // untouched.
                if (SystemData.Instance.UserSettings.VisValgCheckBox)
                {
                    ExternalTransgv.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
                    BankTransgv.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
                    ExternalTransgv.OptionsSelection.ResetSelectionClickOutsideCheckboxSelector = SystemData.Instance.UserSettings.ValgtVedLinjeKlik;
                    BankTransgv.OptionsSelection.ResetSelectionClickOutsideCheckboxSelector = SystemData.Instance.UserSettings.ValgtVedLinjeKlik;
                }
                else
                {
                    ExternalTransgv.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
                    BankTransgv.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
                }

                // Columns are created after the selection mode is set, inside the same update
                // block.
                PersistentData.ColumnsCreator.CreateKontoValgKolonner(EAgv);
                PersistentData.ColumnsCreator.CreateBogholderiKolonner(ExternalTransgv);
                PersistentData.ColumnsCreator.CreateMatchedKolonner(Matchgv);
                PersistentData.ColumnsCreator.CreateMatchedBankKolonner(finposgv);
                PersistentData.ColumnsCreator.CreateBankKolonner(BankTransgv);

                ShowInfo();
            }
            finally
            {
                EAgv.EndUpdate();
                ExternalTransgv.EndUpdate();
                Matchgv.EndUpdate();
                finposgv.EndUpdate();
                BankTransgv.EndUpdate();
            }

            PersistentData.ReportPage.DoInit();
            PersistentData.AccountsPage.DoInit();
            HandleButtons();
            RearrangeUi(true);
        }

        private void SaveLayouts()
        {
            // Each layout is keyed by "Bankafstemning", "mainform", the grid name and the active
            // user's initials, and the same keys are used when loading. The report and accounts
            // pages save their own grids through the same Layouts object.
            Database.Layouts layouts = new Database.Layouts(SystemData.Instance.ValdafenDb);
            layouts.SaveLayout(EAgv, "Bankafstemning", "mainform", "EAgv", "", SystemData.Instance.ActiveUser.UserInit);
            layouts.SaveLayout(ExternalTransgv, "Bankafstemning", "mainform", "ExternalTransgv", "", SystemData.Instance.ActiveUser.UserInit);
            layouts.SaveLayout(BankTransgv, "Bankafstemning", "mainform", "BankTransgv", "", SystemData.Instance.ActiveUser.UserInit);

            PersistentData.ReportPage.SaveLayouts(layouts);
            PersistentData.AccountsPage.SaveLayouts(layouts);
        }

        private void LoadLayouts()
        {
            // Holding Ctrl and Shift together at load skips every stored layout and
            // HandleAccessRights. If only one of them is held, layouts load as usual.
            if (!ModifierKeys.HasFlag(Keys.Control) || !ModifierKeys.HasFlag(Keys.Shift))
            {
                Database.Layouts layouts = new Database.Layouts(SystemData.Instance.ValdafenDb);
                PersistentData.DoHandleLayout(layouts, EAgv, "Bankafstemning", "mainform", "EAgv");
                PersistentData.DoHandleLayout(layouts, ExternalTransgv, "Bankafstemning", "mainform", "ExternalTransgv");
                PersistentData.DoHandleLayout(layouts, BankTransgv, "Bankafstemning", "mainform", "BankTransgv");
                PersistentData.ReportPage.LoadLayouts(layouts);
                PersistentData.AccountsPage.LoadLayouts(layouts);
                HandleAccessRights();
            }
            // Runs in both cases, outside the modifier-key check.
            PersistentData.AccountsPage.LoadGridLayouts(null);
        }


        /// <summary>
        /// Centres the panel with integer division. For example, a client width of 1000 and a panel
        /// width of 300 give Left = 500 - 150 = 350.
        /// </summary>
        private void SetProgressPosition()
        {
            progresspanel.Left = ClientSize.Width / 2 - progresspanel.Width / 2;
            progresspanel.Top = ClientSize.Height / 2 - progresspanel.Height / 2;
        }

        /// <summary>
        /// The account list is reloaded only when forceUpdate is set or the visible list is empty.
        /// After a reload, extra bank data is attached and account alarms are rechecked over all
        /// external accounts. The accounts page is then refreshed and given the selection, where -1
        /// means no specific account.
        /// </summary>
        private void DoKonti(int selectedAccountId, bool forceUpdate, bool showPage = true)
        {
            if (showPage)
                JustShowPage(PersistentData.Pages.Accounts);
            ShowRibbon();

            if (forceUpdate || !PersistentData.VisibleBankAccountList.Any())
            {
                PersistentData.ReLoadVisibleBankAccountList(false, LinkedIdChanged, PersistentData.AccountsPage.ShowAll);
                HandleAdditionalBankData(PersistentData.VisibleBankAccountList);
                PersistentData.CheckKontoAlarm(PersistentData.AllExternalAccounts);
            }
            PersistentData.AccountsPage.RefreshAccounts();
            PersistentData.AccountsPage.SelectedAccountId = selectedAccountId;
            ToggleTimers();
        }

        /// <summary>
        /// Ids of zero or less are ignored. LocateByValue searches from row 0 in the named column,
        /// and a negative handle means no match. If the row is already focused, the method returns
        /// before scrolling or updating the buttons.
        /// </summary>
        private void SetSelectedAccountId(GridView gridview, int accountId, string fieldName, bool handleButton)
        {
            if (accountId <= 0) return;
            int handle = gridview.LocateByValue(0, gridview.Columns[fieldName], accountId);
            if (handle < 0 || handle == gridview.FocusedRowHandle) return;
            DevExpressHelper.ActualShowGridRow(gridview, handle);
            if (handleButton)
                HandleButtons();
        }

        /// <summary>
        /// Returns -1 unless the current tab is the accounts, reconcile or report tab and that tab
        /// yields an id. On the reconcile tab, the id comes from EAgv's focused row and stays -1
        /// when no row data is focused.
        /// </summary>
        private int GetSelectedAccountId()
        {
            int selectedAccountId = -1;
            if (pagestc.SelectedTabPage == kontitp)
                selectedAccountId = PersistentData.AccountsPage.SelectedAccountId;
            if (pagestc.SelectedTabPage == afstemtp)
            {
                ExternalAccount account;
                if (DevExpressHelper.GetFocusedRowData(EAgv, out account))
                    selectedAccountId = account.AccountId;
            }
            if (pagestc.SelectedTabPage == afstemraptp)
                selectedAccountId = PersistentData.ReportPage.SelectedAccountId;
            return selectedAccountId;
        }

        /// <summary>
        /// Acts only when leaving the accounts tab while some visible account is dirty. Cancel
        /// keeps the user on the accounts tab. Yes reruns the alarm check over all external
        /// accounts. No lets the change go ahead without either step.
        /// </summary>
        private void Pagestc_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
        {
            if (pagestc.SelectedTabPage != kontitp) return;
            if (PersistentData.VisibleBankAccountList == null) return;
            if (!PersistentData.VisibleBankAccountList.Exists(ba => ba.IsDirty)) return;
            switch (Dialogs.QuestionBox(Resources.MainForm_Pagestc_SelectedPageChanging_Du_har_ugemte_andringer_på_konti__vil_du_gemme_inden_du_fortsatter__, Resources.MainForm_Pagestc_SelectedPageChanging_Advarsel, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1))
            {
                case DialogResult.Cancel:
                    e.Cancel = true;
                    JustShowPage(PersistentData.Pages.Accounts);
                    break;
                case DialogResult.Yes:
                    PersistentData.CheckKontoAlarm(PersistentData.AllExternalAccounts);
                    break;
            }
        }

        /// <summary>
        /// Convert.ToDateTime gives DateTime.MinValue for a null EditValue; SetDates checks for
        /// null before calling this.
        /// </summary>
        private DateTime GetSelectedFromDate()
        {
            return DateHelper.MakeValidFirstDate(Convert.ToDateTime(fromDate.EditValue));
        }

        private DateTime GetSelectedToDate()
        {
            return DateHelper.MakeValidFirstDate(Convert.ToDateTime(toDate.EditValue));
        }

        /// <summary>
        /// When the reconcile tab was not showing, the page is switched and the account list is not
        /// reloaded here; it is reloaded only when the tab was already active. The first-show block
        /// runs once. It may open the search dialog, clears the flag and starts accountselecttimer.
        /// </summary>
        private void DoAfstem(int selectedAccountId)
        {
            bool updateAccountList = true;
            if (pagestc.SelectedTabPage != afstemtp)
            {
                JustShowPage(PersistentData.Pages.ReConciliate);
                updateAccountList = false;
            }
            ShowRibbon();
            HandleButtons();
            if (updateAccountList)
                UpdateAccountListAfstem(selectedAccountId, false);
            SetSelectedAccountId(EAgv, selectedAccountId, "AccountId", true);
            if (!PersistentData.FirstShow) return;
            if (SystemData.Instance.UserSettings.AutoShowSearch)
                ShowSearchDialog();
            PersistentData.FirstShow = false;
            accountselecttimer.Start();
        }

        private void SetDates()
        {
            // If either date editor is empty, the stored reconcile dates are pushed back into the
            // editors and nothing is propagated.
            if (fromDate.EditValue == null || toDate.EditValue == null)
            {
                SetAfstemDates(PersistentData.AfstemFromDate, PersistentData.AfstemToDate);
                return;
            }
            PersistentData.AfstemFromDate = GetSelectedFromDate();
            PersistentData.AfstemToDate = GetSelectedToDate();
            PersistentData.ReportPage.SetDates();
            // The null-conditional calls skip lists that are not loaded yet. The report list gets
            // the report dates, not the reconcile dates just read.
            PersistentData.ExternalAfstemAccountList?.SetDates(PersistentData.AfstemFromDate, PersistentData.AfstemToDate);
            PersistentData.AllExternalAccounts?.SetDates(PersistentData.AfstemFromDate, PersistentData.AfstemToDate);
            PersistentData.ExternalBankAccountList?.SetDates(PersistentData.AfstemFromDate, PersistentData.AfstemToDate);
            PersistentData.ReportExternalAccountList?.SetDates(PersistentData.ReportFromDate, PersistentData.ReportToDate);
        }

        private void UpdateTransactionLists()
        {
            // Bank transactions are bound first, then the bookkeeping transactions, and only then
            // does the background work on external data start.
            SetBankTransDataSource();
            SetExternalTransDataSource();
            StartBackGroundWorkExternal();
        }

        /// <summary>
        /// EAgc is bound directly to the shared reconcile account list without any update guard.
        /// </summary>
        private void SetAccountDataSource()
        {
            EAgc.DataSource = PersistentData.ExternalAfstemAccountList;
        }

        /// <summary>
        /// Saves the top row and focused handle before rebinding. With -1 they are restored as they
        /// were; any other id is located in the AccountId column instead. This runs in finally, so
        /// it happens even if binding throws.
        /// </summary>
        private void SetAccountDataSource(int selectedAccountId)
        {
            int oldTop = EAgv.TopRowIndex;
            int oldSelected = EAgv.FocusedRowHandle;
            EAgc.BeginUpdate();
            EAgv.BeginUpdate();
            try
            {
                SetAccountDataSource();
            }
            finally
            {
                EAgc.EndUpdate();
                EAgv.EndUpdate();
                EAgv.RefreshData();
                if (selectedAccountId == -1)
                {
                    EAgv.FocusedRowHandle = oldSelected;
                    EAgv.TopRowIndex = oldTop;
                }
                else
                    SetSelectedAccountId(EAgv, selectedAccountId, "AccountId", true);
            }
        }

        /// <summary>
        /// Any exception during binding, refresh or expand is swallowed. EndUpdateBankGrid calls
        /// this with refresh false, so the rebind does not call RefreshBankTransGv again and cannot
        /// recurse.
        /// </summary>
        private void SetBankTransDataSource(bool refresh = true)
        {
            try
            {
                BankTransgc.DataSource = PersistentData.BankTransactionList;
                if (refresh)
                {
                    RefreshBankTransGv();
                    HandleExpand(BankTransgv, checkButton2.Checked);
                }
            }
            catch
            {
                // ignore
            }
        }

        /// <summary>
        /// Only the binding is inside the catch. A failing refresh or expand when refresh is true
        /// is not swallowed, unlike the bank variant.
        /// </summary>
        private void SetExternalTransDataSource(bool refresh = true)
        {
            ExternalTransgc.BeginUpdate();
            try
            {
                ExternalTransgc.DataSource = PersistentData.ExternalTransactionList;
            }
            catch
            {
                // ignore
            }
            finally
            {
                ExternalTransgc.EndUpdate();
            }

            if (refresh)
            {
                RefreshExternalTransGv();
                HandleExpand(ExternalTransgv, checkButton1.Checked);
            }
        }

        /// <summary>
        /// The data source is detached while the view refreshes and is reattached by the closing
        /// EndUpdateBankGrid.
        /// </summary>
        private void RefreshBankTransGv()
        {
            BeginUpdateBankGrid();
            try
            {
                BankTransgv.RefreshData();
                BankTransgv.Invalidate();
            }
            finally
            {
                EndUpdateBankGrid();
            }
        }

        /// <summary>
        /// _bankUpdateCount lets calls nest. For example, Begin, Begin, End, End moves the count
        /// 0→1 (detach)→2→1→0 (rebind), so only the outermost pair touches the data source.
        /// </summary>
        private void BeginUpdateBankGrid()
        {
            if (_bankUpdateCount == 0)
            {
                BankTransgc.DataSource = null;
            }
            _bankUpdateCount++;
        }

        /// <summary>
        /// Rebinds with refresh false when the count returns to 0, which avoids re-entering the
        /// begin/end cycle.
        /// </summary>
        private void EndUpdateBankGrid()
        {
            _bankUpdateCount--;
            if (_bankUpdateCount == 0)
            {
                SetBankTransDataSource(false);
            }
        }

        /// <summary>
        /// Same counting scheme as the bank grid, using _bogholdUpdateCount for the bookkeeping
        /// grid.
        /// </summary>
        private void BeginUpdateExternalGrid()
        {
            if (_bogholdUpdateCount == 0)
            {
                ExternalTransgc.DataSource = null;
            }
            _bogholdUpdateCount++;
        }

        private void EndUpdateExternalGrid()
        {
            _bogholdUpdateCount--;
            if (_bogholdUpdateCount == 0)
            {
                SetExternalTransDataSource(false);
            }
        }

        private void RefreshExternalTransGv()
        {
            BeginUpdateExternalGrid();
            try
            {
                ExternalTransgv.RefreshData();
            }
            finally
            {
                EndUpdateExternalGrid();
            }
        }


        /// <summary>
        /// With no chosen account, the method returns before touching the label, so the label keeps
        /// its previous text. Otherwise the tooltip and icon are cleared first. They stay cleared
        /// when the account has no linked bank account, the linked account is not found, or its
        /// info level is 0 or less.
        /// </summary>
        private void SetAccountTitleLabel()
        {
            if (PersistentData.AfstemChosenAccount == null) return;
            accounttitlelbl.Text = PersistentData.GetAccountTitle();
            accounttitlelbl.ToolTip = "";
            accounttitlelbl.ImageOptions.SvgImage = null;
            if (PersistentData.AfstemChosenAccount.LinkedAccountId.GetValueOrDefault() <= 0)
                return;
            var linkedAccountBank = PersistentData.ExternalAccountToLinkedBankAccount(PersistentData.AfstemChosenAccount);
            if (linkedAccountBank == null)
                return;
            var accountInfoLevel = linkedAccountBank.GetAccountInfoLevel();
            if (accountInfoLevel <= 0)
                return;
            // With an info level above 0, the label gets the linked account's info as its tooltip
            // and an icon for that level, and its text is indented by five spaces.
            accounttitlelbl.ToolTip = linkedAccountBank.GetAccountInfo(DsRecordTags.Instance);
            accounttitlelbl.ImageOptions.SvgImage = GetImageByLevel(accountInfoLevel);
            accounttitlelbl.Text = "     " + accounttitlelbl.Text;
        }


        /// <summary>
        /// Borrows the icons of existing buttons: level 2 gives the info icon and level 3 the
        /// info-with-comment icon. Any other value, such as 1 or 4, gives the comment icon.
        /// </summary>
        private SvgImage GetImageByLevel(int level)
        {
            switch (level)
            {
                case 2: return infobtn.ImageOptions.SvgImage;
                case 3: return infocommentbtn.ImageOptions.SvgImage;
                default: return commentbtn.ImageOptions.SvgImage;
            }
        }


        private void SetToolTips()
        {
            SmartFetchChk.SuperTip = PersistentData.CreateSuperToolTip(Resources.Intellihent_Title, Resources.Intellihent_Text);
            // Each experimental feature's display name is looked up in the resources by its Name.
            // ResourceManager.GetString returns null when no resource of that name exists.
            foreach (var info in ExperimentalFeatures.Instance.FeatureList)
            {
                info.DisplayName = Resources.ResourceManager.GetString(info.Name);
            }
            // The latest-messages tooltip is created with a title only and an empty body.
            lastInfoMessagesLabel.SuperTip = PersistentData.CreateSuperToolTip(Resources.MainForm_LatestMessages, "");
            savelayoutbtn.SuperTip = PersistentData.CreateSuperToolTip(Resources.MainForm_ShowPage_Gem_layout, Resources.MainForm_ShowPage_Gemmer_layout_for_progammet_ + Environment.NewLine + Resources.MainForm_ShowPage_Layoutprofile);
            restorelayoutbtn.SuperTip = PersistentData.CreateSuperToolTip(Resources.MainForm_ShowPage_Fetch_layout, Resources.MainForm_ShowPage_Fetch_layout_for_progammet_ + Environment.NewLine + Resources.MainForm_ShowPage_Fetch_Layoutprofile);
        }
    }
}
