/*
 * Loads the reconciliation data at startup and on a full reload, queues background work for each
 * external account list, and sets which buttons and ribbon items each user sees. StartupLoadData
 * and ReloadAll read the lists into PersistentData, then pass each list to HandleAdditionalData1.
 * That method queues address, report-date and tag work and normally calls UpdateAttuned, which
 * queues attunement and diff work for a date range. Button visibility comes from the active user,
 * the license and SystemData settings, applied in an order where read-only rules run late so they
 * can hide items. Window bounds and panel sizes are saved to UserSettings and read back from it.
 */
using BankAfstemning;
using BankAfstemning.Extensions;
using BankAfstemning.Models;
using BankAfstemningUI.BackgroundWorkers;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Components;
using BankAfstemningUI.Utility;
using DateFunctionsCore;
using KonvToolbox;
using KonvUiToolbox;
using Microsoft.Toolkit.Uwp.Notifications;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Security.Policy;
using System.Runtime.InteropServices.ComTypes;


using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraLayout;
using DevExpress.XtraPrinting;
using DevExpress.XtraTab;
using ModuleCallerToolbox;
using KonvToolboxWin;
using KonvBririZaToolbox.Kode;
using ApiGateway;
using TalroZa;
using System.Security.Cryptography;
using BankAfstemningUI.Properties;
using BankFileParser;

namespace BankAfstemningUI
{
    public partial class MainForm : RibbonForm
    {
        /// <summary>
        /// When the Performance experimental type is on, queues transaction-type counting for the
        /// chosen account and its date range. It disables header buttons 1 to 3 when there is no
        /// list or no chosen account. With the type off, it enables those buttons.
        /// </summary>
        private void HandleTopButtons()
        {
            if (ExperimentalFeatures.Instance.IsExperimentalTypeActive(BankAfstemning.BankafstemningEnum.Experimental.Performance))
            {
                if (PersistentData.ExternalAfstemAccountList != null && PersistentData.AfstemChosenAccount != null)
                {
                    // Takes the list, the linked account id and the from/to dates as they are at
                    // call time, so later changes to PersistentData do not reach work already
                    // queued.
                    var work = new CountWorkerData()
                    {
                        WorkExternalAccountList = PersistentData.ExternalAfstemAccountList,
                        WorkBankAccountId = PersistentData.AfstemChosenAccount.LinkedAccountId,
                        WorkExternalAccount = PersistentData.AfstemChosenAccount,
                        FromDate = PersistentData.AfstemFromDate,
                        ToDate = PersistentData.AfstemToDate
                    };
                    PersistentData.BackGroundWorkerHandler.CountWork.CountTransactionTypes(work);
                }
                else
                {
                    SetAllExternalGcButtons(false);
                }
                // Returning here keeps the line below from re-enabling the buttons while the
                // experimental path is active.
                return;
            }

            SetAllExternalGcButtons(true);
        }

        private void HandleReportExternalAccountList()
        {
            HandleAdditionalData1(PersistentData.ReportExternalAccountList);
        }
        private void HandleExternalBankAccountList()
        {
            // Passes false so loading the external bank account list queues the address,
            // report-date and tag work but skips UpdateAttuned.
            HandleAdditionalData1(PersistentData.ExternalBankAccountList, false);
        }
        private void HandleExternalAfstemAccount(ExternalAccount account)
        {
            // Wraps the single account in a list so it can go through the same list-based worker
            // calls.
            HandleAdditionalData1(MakeUpdateListFromAccounts(account));
        }
        private void HandleExternalAfstemAccountList(ExternalAccountList accountList)
        {
            HandleAdditionalData1(accountList);
            // Runs after the list is handled because HandleTopButtons reads
            // PersistentData.ExternalAfstemAccountList and the chosen account.
            HandleTopButtons();
        }
        private void HandleExternalAfstemAccountList()
        {
            HandleExternalAfstemAccountList(PersistentData.ExternalAfstemAccountList);
        }
        private void HandleExternalRapAfstemAccount(ExternalAccount account)
        {
            HandleAdditionalData1(MakeUpdateListFromAccounts(account));
        }
        /// <summary>
        /// Queues the address, report-date and tag workers for the list. When updateAttuned is
        /// true, it also calls UpdateAttuned with the list's own FromDate/ToDate and force set, so
        /// an unchanged date range does not skip the work. On that path, tags are handled a second
        /// time inside UpdateAttuned unless UpdateAttuned returns early.
        /// </summary>
        private void HandleAdditionalData1(ExternalAccountList externalAccountList, bool updateAttuned = true)
        {
            PersistentData.BackGroundWorkerHandler.AddressFinderWork.FindAdresses(externalAccountList);
            PersistentData.BackGroundWorkerHandler.ReportDateWork.FindReportDate(externalAccountList);
            PersistentData.BackGroundWorkerHandler.TagWork.HandleTags(externalAccountList);
            if (updateAttuned)
            {
                UpdateAttuned(externalAccountList, externalAccountList.FromDate, externalAccountList.ToDate, true);
            }
        }
        /// <summary>
        /// Queues attunement and diff work for a date range and then checks account alarms on the
        /// list. It returns without doing anything while _updatePending is set, when from is later
        /// than to, or when force is false and the range equals the last one used.
        /// </summary>
        private void UpdateAttuned(ExternalAccountList externalAccountList, DateTime from, DateTime to, bool force)
        {
            if (_updatePending)
            {
                return;
            }

            // If this is called twice with the same from/to and force false, the second call
            // queues nothing.
            if (!force && _lastFrom == from && _lastTo == to)
            {
                return;
            }

            if (from > to)
            {
                return;
            }

            // The range is recorded before the work is queued, so the next non-forced call with
            // this range is skipped.
            _lastFrom = from;
            _lastTo = to;
            // One set of calc parameters is fetched and shared by the attunement work and the diff
            // work, so both use the same settings.
            CalcMethodParams calcParams = PersistentData.GetCalcMethodParams();
            var work = new AttunedWorkerData()
            {
                AccountList = externalAccountList,
                FromDate = from,
                ToDate = to,
                CalcParams = calcParams
            };

            PersistentData.BackGroundWorkerHandler.AttunedWork.CheckAtunement(work);
            PersistentData.BackGroundWorkerHandler.DiffWork.Handle(externalAccountList, to, calcParams);
            PersistentData.BackGroundWorkerHandler.TagWork.HandleTags(externalAccountList);

            PersistentData.CheckKontoAlarm(externalAccountList);
        }
        /// <summary>
        /// Has the same guards as the other overload. It works on the result of Clone(false) with
        /// the extra accounts appended, and it queues only attunement and diff work, without tags
        /// or the alarm check.
        /// </summary>
        private void UpdateAttuned(ExternalAccountList externalAccountList,List<ExternalAccount> accounts, DateTime from, DateTime to, bool force)
        {
            if (_updatePending)
            {
                return;
            }

            if (!force && _lastFrom == from && _lastTo == to)
            {
                return;
            }

            if (from > to)
            {
                return;
            }

            _lastFrom = from;
            _lastTo = to;
            CalcMethodParams calcParams = PersistentData.GetCalcMethodParams();
            // The accounts are added to the object returned by Clone, not to the list reference
            // that was passed in.
            externalAccountList = (ExternalAccountList)externalAccountList.Clone(false);
            externalAccountList.AddRange(accounts);
            var work = new AttunedWorkerData()
            {
                AccountList = externalAccountList,
                FromDate = from,
                ToDate = to,
                CalcParams = calcParams
            };

            PersistentData.BackGroundWorkerHandler.AttunedWork.CheckAtunement(work);
            PersistentData.BackGroundWorkerHandler.DiffWork.Handle(externalAccountList, to, calcParams);
        }
        /// <summary>
        /// Header button 0 is left alone here; HandleAccessRights sets it from HasAllowShowAll. The
        /// grid must have at least four custom header buttons.
        /// </summary>
        private void SetAllExternalGcButtons(bool enabled)
        {
            externalgc.CustomHeaderButtons[1].Enabled = enabled;
            externalgc.CustomHeaderButtons[2].Enabled = enabled;
            externalgc.CustomHeaderButtons[3].Enabled = enabled;
        }
        /// <summary>
        /// The startup order matters: visible bank accounts come first, because
        /// HandleAdditionalBankData and the AccountMergeHelper use them. Next come the external
        /// bank list and the dates, then the full list and the merge helper, then the afstem list
        /// and its handlers. After that it checks alarms and creates the API. Any exception stops
        /// the remaining steps and shows only its message.
        /// </summary>
        private void StartupLoadData()
        {
            try
            {
                // Each status text goes to the splash form before the slow step it names.
                Program.SplashForm.StatusText = Resources.MainForm_LoadData_readbankaccounts;
                // Læs de aktive bankkonti
                PersistentData.ReLoadVisibleBankAccountList(true, LinkedIdChanged, false, true);
                HandleAdditionalBankData(PersistentData.VisibleBankAccountList);
                Program.SplashForm.StatusText = Resources.MainForm_LoadData_readinglikvid;
                PersistentData.LoadExternalBankAccountList();
                HandleExternalBankAccountList();
                SetDates();
                Program.SplashForm.StatusText = Resources.MainForm_LoadData_readingfusion;
                PersistentData.LoadFullExternalAccountList();
                Program.SplashForm.StatusText = Resources.MainForm_LoadData_readingfusion;
                var tempList = PersistentData.GetUnMergedAccountList();
                PersistentData.AccountMergeHelper = new AccountMergeHelper(PersistentData.VisibleBankAccountList, tempList);
                Program.SplashForm.StatusText = Resources.MainForm_LoadData_readingfusion;
                PersistentData.LoadExternalAfstemAccountList(PersistentData.GetCalcMethodParams());
                HandleReportExternalAccountList();
                HandleExternalAfstemAccountList();
                SetAccountDataSource(-1);
                Program.SplashForm.StatusText = Resources.MainForm_LoadData_Checkingalarms;
                PersistentData.CheckKontoAlarm(PersistentData.AllExternalAccounts);
                PersistentData.CreateBankDataApi();
                // The info handler is attached before the optional sync starts, so messages from
                // that sync reach DoShowSyncInfo.
                PersistentData.BankDataApi.OnShowInfo += DoShowSyncInfo;
                Program.SplashForm.StatusText = Resources.MainForm_LoadData_StartingSynk;
                if (SystemData.Instance.SystemSetting.SyncAccountsOnStart)
                {
                    // Task.Run lets startup go on to DoVelkomst without waiting. The task is not
                    // awaited, so exceptions inside it do not reach the catch below.
                    Task.Run(() => UpdateTransactionOnDb());
                }
                DoVelkomst();
            }
            catch (Exception ex)
            {
                PersistentData.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Reloads system data and repeats the startup loading without the splash form. Access
        /// rights run first so the buttons match the reloaded user, and grid layouts and buttons
        /// are refreshed last. The merge helper is built from VisibleBankAccountList as it stands
        /// before ReLoadVisibleBankAccountList runs.
        /// </summary>
        private void ReloadAll()
        {
            SystemData.Instance.Reload();
            var tempList = PersistentData.GetUnMergedAccountList();
            PersistentData.AccountMergeHelper = new AccountMergeHelper(PersistentData.VisibleBankAccountList, tempList);
            HandleAccessRights();
            // Læs de aktive bankkonti
            SystemData.Instance.BoligKodeList = new Koder(SystemData.Instance.ValdafenDb.Connectionstring);
            BoligKoder.Reset();
            PersistentData.ReLoadVisibleBankAccountList(false, LinkedIdChanged, false, false);
            SetAccountDataSource(-1);
            HandleAdditionalBankData(PersistentData.VisibleBankAccountList);
            PersistentData.LoadExternalBankAccountList();
            HandleExternalBankAccountList();
            PersistentData.LoadExternalAfstemAccountList(PersistentData.GetCalcMethodParams());
            HandleReportExternalAccountList();
            HandleExternalAfstemAccountList();
            // The lookup is rebound because AllExternalAccounts is read again by the load calls
            // above.
            PersistentData.LikvidKontoLookup.DataSource = PersistentData.AllExternalAccounts;
            PersistentData.CheckKontoAlarm(PersistentData.AllExternalAccounts);
            UpdateAccountListAfstem(-1, false);
            PersistentData.AccountsPage.LoadGridLayouts(null);
            HandleButtons();
        }

        /// <summary>
        /// Callback given to ReLoadVisibleBankAccountList. Senders that are not a BankAccount are
        /// ignored; for a BankAccount, the two ids in the tuple are passed in order to
        /// SetMappedInfo on all external accounts.
        /// </summary>
        private void LinkedIdChanged(object sender, Tuple<int?, int?> data)
        {
            if (sender is BankAccount account)
            {
                PersistentData.AllExternalAccounts.SetMappedInfo(account.GetAccountData, data.Item1, data.Item2);
            }
        }

        /// <summary>
        /// Sets up the UI in order: init, layout, draft info, default popup items, the info timer
        /// and the date-edit masks. If an earlier step throws, the later steps do not run; for
        /// example, a failed layout load leaves the timer stopped and the date masks unset.
        /// </summary>
        private void LoadUi()
        {
            try
            {
                DoInit();
                SystemData.Instance.LoadLayout();
                ShowKladdeInfo();
                HandleDefaultsPopupItems();
                infotimer.Start();
                FixAllDateEditInput();
           }
            catch (Exception ex)
            {
                PersistentData.ShowError(ex.Message);
            }
        }
        /// <summary>
        /// Each date editor gets a regex mask that accepts one or more letters (including æøåÆØÅ),
        /// digits, plus, minus or slash, with no placeholders. Each editor also gets the parse
        /// handler below. A second call would subscribe the handler again.
        /// </summary>
        private void FixAllDateEditInput()
        {
            foreach (var r in GetDateEdits())
            {
                r.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.RegEx;
                r.Mask.EditMask = @"[A-Za-z0-9+\-/æøåÆØÅ]+";
                r.Mask.ShowPlaceHolders = false;
                r.ParseEditValue += DateEdit_ParseEditValue;
            }
        }

        /// <summary>
        /// Builds a new list of the six repository date editors on each call.
        /// </summary>
        private List<RepositoryItemDateEdit> GetDateEdits()
        {
            return new List<RepositoryItemDateEdit>()
            {
                repositoryItemDateEdit1,
                repositoryItemDateEdit2,
                repositoryItemDateEdit3,
                repositoryItemDateEdit4,
                repositoryItemDateEdit5,
                repositoryItemDateEdit6
            };
        }
        /// <summary>
        /// Turns typed text into a date value. Text starting with + or - goes to
        /// ValidateDateCommandStr; any other text goes to ValidateDateStr. For example, "+5" and
        /// "-1" take the command path and "15" takes the plain path.
        /// </summary>
        private void DateEdit_ParseEditValue(object sender, ConvertEditValueEventArgs e)
        {
            if (e.Value == null)
            {
                return;
            }

            try
            {
                var dateStr = e.Value.ToString();
                var df = new DateFunctions();
                if (dateStr.StartsWith("+") || dateStr.StartsWith("-"))
                {
                    e.Value = df.ValidateDateCommandStr(dateStr);
                }
                else
                {
                    e.Value = df.ValidateDateStr(dateStr);
                }

                // Handled is set only when validation returns without throwing. If it throws, the
                // empty catch leaves e.Value and Handled unchanged, so the editor's normal
                // conversion applies.
                e.Handled = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets every rights-based item for the active user. ShowAcceptButton and LoadBookKeepRules
        /// run before HandleReadOnlyButtons, because the read-only pass keeps a prior visibility or
        /// forces it to Never. The license sets BtnAfstemningOpretKladdelinje and bogforrpg first,
        /// and the read-only pass can then hide them.
        /// </summary>
        private void HandleAccessRights()
        {
            BtnOpsaetning.Visible = SystemData.Instance.ActiveUser.IsAdmin;
            BtnKonti.Visible = SystemData.Instance.ActiveUser.IsAccount;
            PersistentData.AccountsPage.HandleAccessRights();
            ShowAcceptButton();
            PersistentData.ReportPage.HandleAccessRights();
            LoadBookKeepRules();

            bogforrpg.Visible = PersistentData.HasNormalLicense();
            BtnAfstemningOpretKladdelinje.Visibility = PersistentData.HasNormalLicense() ?
                BarItemVisibility.Always : BarItemVisibility.Never;
            // Without a normal license, the context menu is removed from the bank opening-balance
            // label, so the menu cannot be reached there.
            if (!PersistentData.HasNormalLicense())
            {
                primolblbank.ContextMenuStrip = null;
            }

            HandleReadOnlyButtons();

            allbankupdatepmi.Visibility =
                SystemData.Instance.ActiveUser.IsDenyAllMenuUser ?
                    BarItemVisibility.Never : BarItemVisibility.Always;
            autoafstembtn.Visibility =
                SystemData.Instance.ActiveUser.DenyAutoAccept ?
                    BarItemVisibility.Never : BarItemVisibility.Always;
            godkendallmnoteafstemmnu.Visibility =
                SystemData.Instance.ActiveUser.HasAllowMultiAccept ?
                    BarItemVisibility.Always : BarItemVisibility.Never;
            godkendallunoteafstemmnu.Visibility =
                SystemData.Instance.ActiveUser.HasAllowMultiAccept ?
                    BarItemVisibility.Always : BarItemVisibility.Never;
            BtnAfstemningOpdater.Visibility = BarItemVisibility.Always;

            // Header button 0 is the only one set by rights here; buttons 1 to 3 follow
            // HandleTopButtons.
            externalgc.CustomHeaderButtons[0].Visible = SystemData.Instance.ActiveUser.HasAllowShowAll;
            ShowFormerTransactionButtons();
        }
        /// <summary>
        /// For a read-only user, every item here is hidden. For other users, the accept, afstem and
        /// both draft-line items keep the visibility already set, while the bank update, import,
        /// import file and barButtonItem15 items become Always.
        /// </summary>
        private void HandleReadOnlyButtons()
        {
            PersistentData.ReportPage.HandleReadOnlyButtons();
            acceptrptbtn2.Visibility = SystemData.Instance.ActiveUser.IsReadonly ? BarItemVisibility.Never : acceptrptbtn2.Visibility;
            afstembtn.Visibility = SystemData.Instance.ActiveUser.IsReadonly ? BarItemVisibility.Never : afstembtn.Visibility;
            BtnAfstemningOpretKladdelinje.Visibility = SystemData.Instance.ActiveUser.IsReadonly
                ? BarItemVisibility.Never : BtnAfstemningOpretKladdelinje.Visibility;
            BtnAfstemningAutoOpretKladdelinje.Visibility = SystemData.Instance.ActiveUser.IsReadonly
                ? BarItemVisibility.Never : BtnAfstemningAutoOpretKladdelinje.Visibility;
            bankopdaterbtn.Visibility = SystemData.Instance.ActiveUser.IsReadonly
                ? BarItemVisibility.Never : BarItemVisibility.Always;
            importbankfilbtn.Visibility = SystemData.Instance.ActiveUser.IsReadonly
                ? BarItemVisibility.Never : BarItemVisibility.Always;
            importbtn.Visibility = SystemData.Instance.ActiveUser.IsReadonly
                ? BarItemVisibility.Never : BarItemVisibility.Always;
            // SmartFetchChk is shown only for a user who is not read-only when the SmartFetch
            // setting is on.
            SmartFetchChk.Visibility = SystemData.Instance.ActiveUser.IsReadonly
                ? BarItemVisibility.Never
                : SystemData.Instance.SystemSetting.SmartFetch ? BarItemVisibility.Always : BarItemVisibility.Never;
            barButtonItem15.Visibility = SystemData.Instance.ActiveUser.IsReadonly
                ? BarItemVisibility.Never : BarItemVisibility.Always;
            bogforrpg.Visible = !SystemData.Instance.ActiveUser.IsReadonly && bogforrpg.Visible;
            if (SystemData.Instance.ActiveUser.IsReadonly)
            {
                // A read-only user loses every button in the Afstemrpg group as well.
                VisibleButtons(Afstemrpg, false);
                primolblbank.ContextMenuStrip = null;
            }
        }
        /// <summary>
        /// Sets acceptrptbtn2 from AfstemReport, the license and read-only status. When
        /// DividedApproval is on, the user's DividedApprove flag replaces that result. For example,
        /// with all three conditions met but DividedApproval on and DividedApprove false, the
        /// button ends as Never.
        /// </summary>
        private void ShowAcceptButton()
        {
            PersistentData.ReportPage.ShowAcceptButton();
            acceptrptbtn2.Visibility = SystemData.Instance.SystemSetting.AfstemReport &&
                                       PersistentData.HasNormalLicense() &&
                                       !SystemData.Instance.ActiveUser.IsReadonly
                                           ? BarItemVisibility.Always
                                           : BarItemVisibility.Never;
            if (SystemData.Instance.SystemSetting.DividedApproval)
            {
                acceptrptbtn2.Visibility = SystemData.Instance.ActiveUser.DividedApprove ? BarItemVisibility.Always : BarItemVisibility.Never;
            }

            afstembtn.Visibility = SystemData.Instance.SystemSetting.AfstemReport &&
                                   PersistentData.HasNormalLicense() &&
                                   !SystemData.Instance.ActiveUser.IsReadonly
                                       ? BarItemVisibility.Always
                                       : BarItemVisibility.Never;
            // afstembtn's final visibility depends only on this branch: DividedAccept when
            // DividedApproval is on, otherwise Never, whatever was computed just above.
            if (SystemData.Instance.SystemSetting.DividedApproval)
            {
                afstembtn.Visibility = SystemData.Instance.ActiveUser.DividedAccept ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
            else
            {
                afstembtn.Visibility = BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// Reads the auto-booking rules from the XML text in BogforAutoRegler. An empty setting
        /// leaves the list null. The auto draft-line button is shown only with at least one rule
        /// and a normal license.
        /// </summary>
        private void LoadBookKeepRules()
        {
            List<BogfoerRegel> reglerList = null;

            if (!string.IsNullOrEmpty(SystemData.Instance.SystemSetting.BogforAutoRegler))
            {
                reglerList = SerializerHelper.LoadXmlString<List<BogfoerRegel>>(
                    SystemData.Instance.SystemSetting.BogforAutoRegler);
            }

            BtnAfstemningAutoOpretKladdelinje.Visibility =
                reglerList != null && reglerList.Any() && PersistentData.HasNormalLicense()
                ? BarItemVisibility.Always
                : BarItemVisibility.Never;
        }
        /// <summary>
        /// Shows header button 0 of the bank transaction grid only when VisAltidTidligerePoster is
        /// false and CheckGamlePoster is true. The grid is then invalidated so the header is
        /// redrawn with the new state. ReportPage may be null here, since this also runs on resize.
        /// </summary>
        private void ShowFormerTransactionButtons()
        {
            PersistentData.ReportPage?.ShowFormerTransactionButtons();
            banktranslistgc.CustomHeaderButtons[0].Visible =
                SystemData.Instance.SystemSetting.VisAltidTidligerePoster == false &&
                                                   SystemData.Instance.SystemSetting.CheckGamlePoster;
            banktranslistgc.Invalidate();
        }

        private void ShowInfo()
        {
            // Shows the database id with the database name in brackets, then the user initials and
            // the version text.
            DatabaseIdlbl.Caption = $"{SystemData.Instance.DbId} ({SystemData.Instance.ValdafenDb.Database})";
            usernamelbl.Caption = SystemData.Instance.ActiveUser.UserInit;
            versionlbl.Caption = PersistentData.GetVersionText();

        }

        /// <summary>
        /// Runs on each resize to reposition the progress display and reapply the
        /// former-transaction header button.
        /// </summary>
        private void MainForm_Resize(object sender, EventArgs e)
        {
            SetProgressPosition();
            ShowFormerTransactionButtons();
        }

        /// <summary>
        /// Applies the skin, then the saved bounds and user layout. Holding Ctrl at load skips the
        /// factor, bounds, layout and visibility steps, so the form opens at its designed size.
        /// Progress position and access rights are applied either way.
        /// </summary>
        private void LoadSettings()
        {
            HandleSkin(SystemData.Instance.UserSettings.Layout);

            if (!ModifierKeys.HasFlag(Keys.Control))
            {
                PersistentData.Responsive.SetMultiplicationFactor();

                // A saved Width of zero means no bounds were stored, so the form keeps its current
                // position and size.
                if (SystemData.Instance.UserSettings.Width > 0)
                {
                    Left = SystemData.Instance.UserSettings.Left;
                    Top = SystemData.Instance.UserSettings.Top;
                    Width = SystemData.Instance.UserSettings.Width;
                    Height = SystemData.Instance.UserSettings.Height;
                }

                HandleUserLayout();
                ExtensionClass.EnsureFormIsVisible(this, 1200, 800);
            }

            SetProgressPosition();
            HandleAccessRights();
        }
        /// <summary>
        /// Also runs from the LoadLayout event, so the Ctrl check is repeated here. AccWidth is
        /// read as a height in vertical layout and as a width otherwise, matching how
        /// HandleSaveUserLayout stores it. A value of zero is skipped.
        /// </summary>
        private void HandleUserLayout()
        {
            if (ModifierKeys.HasFlag(Keys.Control))
            {
                return;
            }

            if (SystemData.Instance.UserSettings.AccWidth > 0)
            {
                if (SystemData.Instance.UserSettings.VerticalLayout)
                {
                    afstemaccountgc.Height = SystemData.Instance.UserSettings.AccWidth;
                }
                else
                {
                    afstemaccountgc.Width = SystemData.Instance.UserSettings.AccWidth;
                }
            }

            if (SystemData.Instance.UserSettings.BankTransWidth > 0)
            {
                banktranslistgc.Width = SystemData.Instance.UserSettings.BankTransWidth;
            }

            PersistentData.ReportPage.HandleUserLayout();

            dockpanelresizer.Start();
        }

        /// <summary>
        /// Stores the current panel sizes and dock auto-hide states in UserSettings; nothing is
        /// written to storage here. For example, in vertical layout with afstemaccountgc 300 high,
        /// AccWidth becomes 300, and HandleUserLayout later sets the height back to 300.
        /// </summary>
        private void HandleSaveUserLayout()
        {
            SystemData.Instance.UserSettings.AccWidth =
                SystemData.Instance.UserSettings.VerticalLayout
                    ? afstemaccountgc.Height
                    : afstemaccountgc.Width;
            SystemData.Instance.UserSettings.BankTransWidth = banktranslistgc.Width;
            PersistentData.ReportPage.HandleSaveUserLayout();

            SystemData.Instance.UserSettings.DockWidth = dockPanel.Width;
            SystemData.Instance.UserSettings.DockAutoHide = dockPanel.Visibility == DockVisibility.AutoHide;

            SystemData.Instance.UserSettings.ContactDockWidth = kontaktinfopnl.Width;
            SystemData.Instance.UserSettings.DetailDockHeight = detailsdpnl.Height;
            SystemData.Instance.UserSettings.ContactDockAutoHide = kontaktinfopnl.Visibility == DockVisibility.AutoHide;
            SystemData.Instance.UserSettings.DetailsDockAutoHide = detailsdpnl.Visibility == DockVisibility.AutoHide;
        }

        /// <summary>
        /// Event handler that reapplies the grid layouts, then the user panel sizes, then access
        /// rights, which run last.
        /// </summary>
        private void LoadLayout(object sender, SystemData e)
        {
            LoadLayouts();
            HandleUserLayout();
            HandleAccessRights();
        }

        /// <summary>
        /// Bounds are saved only in the normal window state. Closing while maximized or minimized
        /// therefore keeps the last bounds saved in normal state. With AutoSaveLayout on,
        /// SystemData.SaveLayout stores the layout and UserSettings.Save is skipped; otherwise the
        /// settings are saved for the active user in ValdafenDb.
        /// </summary>
        private void SaveLayout()
        {
            if (WindowState != FormWindowState.Maximized && WindowState != FormWindowState.Minimized)
            {
                SystemData.Instance.UserSettings.Left = Left;
                SystemData.Instance.UserSettings.Top = Top;
                SystemData.Instance.UserSettings.Width = Width;
                SystemData.Instance.UserSettings.Height = Height;
            }

            SystemData.Instance.UserSettings.LayoutName = PersistentData.AccountsPage.GetSelectedLayoutName();
            if (SystemData.Instance.UserSettings.AutoSaveLayout)
            {
                SystemData.Instance.SaveLayout();
                return;
            }
            SystemData.Instance.UserSettings.Save(
                SystemData.Instance.ValdafenDb, SystemData.Instance.ActiveUser);
        }

        /// <summary>
        /// Event handler that collects the grid layouts and panel sizes into settings, to be stored
        /// by the caller.
        /// </summary>
        private void SaveLayout(object sender, SystemData e)
        {
            SaveLayouts();
            HandleSaveUserLayout();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            SaveLayout();
        }

        /// <summary>
        /// Shows the start page. The StartPageUc is created, subscribed and added only on the first
        /// call and kept in PersistentData, so later calls do not duplicate the control or its
        /// alarm and attuned handlers.
        /// </summary>
        private void DoVelkomstDesign()
        {
            JustShowPage(PersistentData.Pages.Start);
            if (PersistentData.StartPage == null)
            {
                PersistentData.StartPage = new StartPageUc
                {
                    Dock = DockStyle.Fill,
                };
                PersistentData.StartPage.ShowAlarm += ShowSelectedAlarms;
                PersistentData.StartPage.ShowAttuned += ShowSelectedAttuned;
                velkomsttp.Controls.Add(PersistentData.StartPage);
            }
            ShowRibbon();
        }
    }
}
