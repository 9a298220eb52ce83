/*
 * Handles approving bank reconciliation reports, keyboard shortcuts and context menus for the
 * transaction grids, status-bar messages that clear on a timer, and synchronizing accounts.
 * Godkend first runs ValidateApproveSettings, which gathers messages from IsLastSyncDateOk and
 * IsUltimoSaldoOk. A single approval is then either recorded directly or passed to
 * AcceptSingleReport, which asks for confirmation through DoContinueAcceptReport and
 * ValidatePriorApproval. SynkMyAccount shows a progress panel and hands a cloned list to
 * SynkMyAccountList, which fetches or imports each linked account in turn and auto-matches the
 * ones that succeed. All methods share state through PersistentData and SystemData.Instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using ApiGateway;
using BankAfstemning;
using BankAfstemning.Extensions;
using BankAfstemning.Integration;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Components;
using BankAfstemningUI.Properties;
using BankAfstemningUI.UiHelper;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using KonvToolbox;
using KonvUiToolbox;
using KonvBririZaToolbox.Generel;

namespace BankAfstemningUI
{
    public partial class MainForm
    {
        /// <summary>
        /// Adds sync messages for an account through two independent checks, so one account can get
        /// both messages. A missing date counts as DateTime.MinValue, so an account that has never
        /// synced always fails a check.
        /// </summary>
        private void IsLastSyncDateOk(ExternalAccount externalAccount, UserMessages messages)
        {
            // A SyncControlLevel of 0 turns off both checks below.
            if (SystemData.Instance.SystemSetting.SyncControlLevel == 0) return;

            BankAccount linkedBankAccount = PersistentData.ExternalAccountToLinkedBankAccount(externalAccount);

            // Applies only to a linked, non-manual bank account. The comparison is strict: a
            // LastBankSync on the 30th with ReportToDate on the 31st adds the message, and equal
            // dates pass.
            if (linkedBankAccount != null && !linkedBankAccount.IsManual && (externalAccount.LastBankSync ?? DateTime.MinValue) < PersistentData.ReportToDate)
            {
                string errorText = BankAfstemningUI.Properties.Resources.MainForm_IsLastSyncDateOk_BankSyncDateError;
                AddMessageLineSync(messages, AddAccountInfo(errorText, externalAccount));
            }

            // Unlike the check above, this one runs for every account, whether it is linked or
            // manual or neither.
            if ((externalAccount.LastSyncronizedOk ?? DateTime.MinValue) < PersistentData.ReportToDate)
            {
                string errorText = BankAfstemningUI.Properties.Resources.MainForm_IsLastSyncDateOk_LastSyncDateError;
                AddMessageLineSync(messages, AddAccountInfo(errorText, externalAccount));
            }
        }

        /// <summary>
        /// Result is input + NewLine + "FinSelskabNr-Art : Name" + NewLine, because the
        /// interpolated text starts with a line break and AppendLine adds one at the end. Example:
        /// input "X", company 12, Art "B", name "Main" gives "X", "12-B : Main" on separate lines
        /// followed by a trailing break.
        /// </summary>
        private string AddAccountInfo(string input, ExternalAccount account)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder(input);
            sb.AppendLine($"{Environment.NewLine}{account.FinSelskabNr}-{account.Art} : {account.Name}");

            string result = sb.ToString();

            return result;
        }

        private void IsUltimoSaldoOk(ExternalAccount externalAccount, UserMessages messages)
        {
            // Any non-zero UltimoDiff, positive or negative, adds the saldo message. Only an exact
            // zero passes.
            if (externalAccount.UltimoDiff == 0) return;
            AddMessageLineSaldo(messages, AddAccountInfo(BankAfstemningUI.Properties.Resources.MainForm_IsUltimoSaldoOk_LastSyncDateError, externalAccount));
        }

        /// <summary>
        /// Decides whether approval may proceed. Messages accumulate in the list the caller
        /// supplies. When showMessages is false, every path returns true and the collected messages
        /// are left for the caller; Godkend calls it this way.
        /// </summary>
        private bool ValidateApproveSettings(GodkendelseType approvalType, ExternalAccount workAccount, UserMessages messages, bool showMessages = true)
        {
            // The report-data and single-selection checks apply only to approval with a note. They
            // are added as errors, so they block approval when messages are shown.
            if (approvalType == GodkendelseType.AfstemMedNote)
            {
                if (!PersistentData.ReportPage.AnyReportData())
                {
                    messages.AddError(BankAfstemningUI.Properties.Resources.MainForm_ValidateApproveSettings_NoReportData, BankAfstemningUI.Properties.Resources.MainForm_ValidateApproveSettings_Nodata, -1);

                }

                if (!PersistentData.ReportPage.OnlyOneReportAccountSelected())
                {
                    messages.AddError(BankAfstemningUI.Properties.Resources.MainForm_ValidateApproveSettings_Onlyone, BankAfstemningUI.Properties.Resources.MainForm_ValidateApproveSettings_Chooseone, -1);
                }
            }

            IsLastSyncDateOk(workAccount, messages);
            IsUltimoSaldoOk(workAccount, messages);

            // With no messages there is nothing to show, so approval proceeds at once.
            if (!messages.Any()) return true;
            if (!showMessages) return true;

            // Errors block approval. All messages, including warnings, are shown in one dialog,
            // and the user is not offered a way to continue.
            if (messages.HasError())
            {
                InfoMessageUc.ShowInfoDialogExt(BankAfstemningUI.Properties.Resources.MainForm_ValidateApproveSettingsError, messages);
                return false;
            }

            // Messages that are neither errors nor warnings do not stop approval and are not
            // shown.
            if (!messages.Exists(e => e.InfoType == InfoMessageType.Warning)) return true;

            // Supplies a caption for the OK result of the OKCancel warning dialog, which stands
            // for accepting the warnings.
            var accept = new List<DialogButtonText>()
            {
                new DialogButtonText()
                {
                    DialogButtonResult = DialogResult.OK,
                    Caption = BankAfstemningUI.Properties.Resources.MainForm_ValidateApproveSettings_Accepter
                }
            };
            var res = InfoMessageUc.ShowInfoDialogExt(BankAfstemningUI.Properties.Resources.MainForm_ValidateApproveSettingsWarning, messages, MessageBoxButtons.OKCancel, accept);
            // Only Cancel stops approval; any other dialog result lets it go ahead.
            return res != DialogResult.Cancel;
        }

        /// <summary>
        /// Checks whether the report date lies before the date the linked bank account is already
        /// reconciled to. A null account passes. A linked account that cannot be found fails
        /// without any question being asked.
        /// </summary>
        private bool ValidatePriorApproval(ExternalAccount account)
        {
            if (account == null) return true;

            BankAccount bank = PersistentData.ExternalAccountToLinkedBankAccount(account);            
            if (bank == null) return false;

            // A missing AfstemtTilDato falls back to the report date itself, so the check below
            // passes.
            DateTime dt = bank.AfstemtTilDato ?? PersistentData.ReportToDate;
            // Example: reconciled to the 31st with a report date of the 30th gives dt >
            // ReportToDate, so the user must confirm with OK.
            if (dt <= PersistentData.ReportToDate) return true;

            string msg = string.Format(Properties.Resources.Rapporten_Approve_Error, dt.ToShortDateString());
            return Dialogs.QuestionBox(msg, Properties.Resources.Rapport_Approval_Date_Validation, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK;            
        }

        private bool DoContinueAcceptReport(string question, string title, ExternalAccount workAccount = null)
        {
            // && short-circuits, so the prior-approval question is asked only after the user has
            // confirmed the first question.
            return Dialogs.QuestionBox(question, title, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK
                && ValidatePriorApproval(workAccount);
        }        

        /// <summary>
        /// Approves every attuned account in the list at Manager level and updates the progress
        /// text for each account. The finally block makes StopWorking run even when an approval
        /// throws.
        /// </summary>
        private void GodkendPossibles(GodkendelseType approvalType, ExternalAccountList accountList)
        {
            StartWorking("", Resources.GodkendFlere);
            try
            {
                foreach (var workAccount in accountList.Where(workAccount => workAccount.IsAttuned))
                {
                    Working(Resources.GodkendFlere, string.Format(Resources.KontoNavn, workAccount.Name), true);

                    // Only AfstemUdenNote takes this branch, because the first comparison is
                    // implied by the second. Every other type creates a note.
                    if (approvalType >= GodkendelseType.AfstemUdenNote && approvalType == GodkendelseType.AfstemUdenNote)
                    {
                        ApproveReportWithoutNote(workAccount, accountList.ToDate, ApproveLevel.Manager);
                    }
                    else
                    {
                        // The note is dated PersistentData.ReportToDate, while the branch above
                        // passes accountList.ToDate.
                        CreateNote(workAccount, SystemData.Instance.SystemSetting.LikvidNoteType, ApproveLevel.Manager, string.Format(Resources.MainForm_barButtonItem10_ItemClick_Bankafstemningrapport_pr___0_, PersistentData.ReportToDate.ToShortDateString()), PersistentData.ReportToDate);
                    }
                }

                // The status text depends only on the type, and it is set even when no account in
                // the list was attuned.
                if (approvalType == GodkendelseType.AfstemUdenNote)
                {
                    SetStatusLbl(Resources.MainForm_Konti_godkendtUdenNote);
                }
                else
                {
                    SetStatusLbl(Resources.MainForm_Konti_godkendtMedNote);
                }
            }
            finally
            {
                StopWorking();
            }
        }

        /// <summary>
        /// Approves one account. Validation runs without dialogs, so it does not stop the approval
        /// here. A single approval at Afstemt level is recorded directly with no confirmation, and
        /// higher levels go through AcceptSingleReport. With multiple set, nothing is confirmed.
        /// The grids refresh at the end unless an early return is taken.
        /// </summary>
        private void Godkend(GodkendelseType approvalType, ExternalAccount workAccount, UserMessages messages, DateTime endDate, ApproveLevel approveLevel, bool multiple = false)
        {
            if (workAccount == null) return;
            if (!ValidateApproveSettings(approvalType, workAccount, messages, false)) return;

            if (!multiple)
            {
                if (approveLevel == ApproveLevel.Afstemt)
                {
                    BankAccount.ApproveBankId(workAccount, endDate, approveLevel);
                    // Stores the active user's initials as the reconciler. The divided-approval
                    // check below compares against this value when a higher level is approved
                    // later.
                    PersistentData.SetAfstemt(workAccount, endDate, SystemData.Instance.ActiveUser.UserInit);
                }
                else
                {
                    // Under divided approval, a user without ApproveSelf cannot approve an account
                    // they reconciled themselves.
                    if (SystemData.Instance.SystemSetting.DividedApproval && !SystemData.Instance.ActiveUser.ApproveSelf)
                    {
                        if ((workAccount.AfstemtAf ?? "").Equals(SystemData.Instance.ActiveUser.UserInit))
                        {
                            PersistentData.ShowError(Resources.MainForm_ApproveSelf, true, Resources.Program_Main_Fejl);
                            // Returning here also skips the grid refresh at the end.
                            return;
                        }
                    }
                    
                    AcceptSingleReport(approvalType, workAccount, approveLevel);
                }
            }
            else
            {
                // In the multiple path, posting runs whenever AfstemReportBogfor is set and is
                // followed by the note or no-note approval. In AcceptSingleReport, posting takes
                // the place of that approval instead.
                if (SystemData.Instance.SystemSetting.AfstemReportBogfor)
                {
                    CreateBogforing(workAccount, ApproveLevel.Manager); 
                }
                
                // Types above AfstemMedNote other than AfstemUdenNote do nothing here, while
                // AfstemMedNote and lower types create a note dated endDate.
                if (approvalType > GodkendelseType.AfstemMedNote)
                {
                    if (approvalType == GodkendelseType.AfstemUdenNote)
                    {
                        ApproveReportWithoutNote(workAccount, endDate, approveLevel);
                    }
                }
                else
                {
                    CreateNote(workAccount, SystemData.Instance.SystemSetting.LikvidNoteType, approveLevel, string.Format(Resources.MainForm_barButtonItem10_ItemClick_Bankafstemningrapport_pr___0_, endDate.ToShortDateString()), endDate);
                }
            }

            EAgv.RefreshData();
            PersistentData.ReportPage.RefreshAccountData();
        }

        /// <summary>
        /// Each path first asks for confirmation through DoContinueAcceptReport, which includes the
        /// prior-approval check, and a declined question does nothing. When AfstemReportBogfor is
        /// set, only the posting is created.
        /// </summary>
        private void AcceptSingleReport(GodkendelseType approvalType, ExternalAccount workAccount, ApproveLevel approveLevel)
        {
            if (SystemData.Instance.SystemSetting.AfstemReportBogfor)
            {
                if (DoContinueAcceptReport(Resources.MainForm_Report_bogforingslinje_til_bogforingkladde, Resources.MainForm_barButtonItem14_ItemClick_Godkend_afstemning, workAccount))                
                {                   
                    CreateBogforing(workAccount, approveLevel);                    
                }
            }
            else
            {
                // Types up to AfstemMedNote create a note; AfstemUdenNote approves without one.
                // Any other type does nothing.
                if (approvalType <= GodkendelseType.AfstemMedNote)
                {
                    // HvorTekst supplies the text placed into the confirmation question.
                    string msg = string.Format(BankAfstemningUI.Properties.Resources.MainForm_barButtonItem14_ItemClick_Onsker_du_at_godkende_afstemningen_og_oprette_Pdf_note_på__0____, PersistentData.HvorTekst());
                    if (DoContinueAcceptReport(msg, Resources.MainForm_barButtonItem14_ItemClick_Godkend_afstemning, workAccount))
                    {
                        CreateNote(workAccount, SystemData.Instance.SystemSetting.LikvidNoteType, approveLevel, string.Format(Resources.MainForm_barButtonItem10_ItemClick_Bankafstemningrapport_pr___0_, PersistentData.ReportToDate.ToShortDateString()), PersistentData.ReportToDate);
                    }                    
                }
                else if (approvalType == GodkendelseType.AfstemUdenNote)
                {
                    string msg = string.Format(BankAfstemningUI.Properties.Resources.MainForm_barButtonItem14_ItemClick_Onsker_du_at_godkende_afstemningen_og_oprette_Pdf_udennote_på__0____, PersistentData.HvorTekst());
                    if (DoContinueAcceptReport(msg, Resources.MainForm_barButtonItem14_ItemClick_Godkend_afstemning, workAccount))
                    {
                        ApproveReportWithoutNote(workAccount, PersistentData.ReportToDate, approveLevel);
                    }
                }
            }
        }
                
        /// <summary>
        /// Shift+Delete without Ctrl deletes postings. Every Ctrl combination goes to
        /// HandleExternalControlKey, including Ctrl+Shift+Delete, which is not handled there.
        /// </summary>
        private void ExternalTransgv_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Shift && !e.Control && e.KeyCode == Keys.Delete)
            {
                ExtTransgv_SletPoster(sender, e);
            }

            if (!e.Control) return;

            HandleExternalControlKey(sender, e);
        }

        private void HandleExternalControlKey(object sender, KeyEventArgs e)
        {
            // Ctrl+Shift shortcuts. P and R call the same repost method with false and true, and K
            // and T do the same with BogforGruppe. Keys not listed are ignored.
            if (e.Shift)
            {
                switch (e.KeyCode)
                {
                    case Keys.A:
                        MarkTilbageFoerActionEt(sender, e);
                        break;
                    case Keys.U:
                        StopIgnoreActionEt(sender, e);
                        break;
                    case Keys.Q:
                        StopTilbageFoerActionEt(sender, e);
                        break;
                    case Keys.E:
                        ExternalTransgv_ExcelExport(sender, e);
                        break;
                    case Keys.K:
                        BogforGruppe(false);
                        break;
                    case Keys.M:
                        CalculateNextMatch(sender, e);
                        break;
                    case Keys.N:
                        EditExternalNote(sender, e);
                        break;
                    case Keys.O:
                        ExternalTransgv_ExcelValgExport(sender, e);
                        break;
                    case Keys.P:
                        OmposterBogforLinjerExtern(false);
                        break;
                    case Keys.R:
                        OmposterBogforLinjerExtern(true);
                        break;
                    case Keys.F:
                        RemoveLinjerExtern();
                        break;
                    case Keys.T:
                        BogforGruppe(true);
                        break;
                }
            }
            else
            {
                // Ctrl shortcuts without Shift. M, U and Q have Shift variants above that call the
                // counterpart actions.
                switch (e.KeyCode)
                {
                    case Keys.M:
                        CalculateMatch(sender, e);
                        break;
                    case Keys.U:
                        IgnoreActionEt(sender, e);
                        break;
                    case Keys.Q:
                        TilbageFoerActionEt(sender, e);
                        break;
                    case Keys.K:
                        ShowFollowTrans();
                        break;
                }
            }
        }

        /// <summary>
        /// Menu-item handler that ignores its arguments and shows the bank posting.
        /// </summary>
        private void ShowBankPostEt(object sender, EventArgs e)
        {
            ShowBankPost();
        }

        private void CancelAfstem(object sender, EventArgs e)
        {
            UnmergeTransactions(UnmergeLevel.Soft);
        }

        /// <summary>
        /// Adds two items to the grid's context menu, each in its own group. Their shortcuts match
        /// Matchgv_KeyDown (Ctrl+B, Ctrl+F), and Tag carries the grid that raised the menu. Nothing
        /// is added when there is no menu.
        /// </summary>
        private void Matchgv_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e?.Menu == null)
                return;

            DXMenuItem submLinieEt = new DXMenuItem(BankAfstemningUI.Properties.Resources.MainForm_Matchgv_PopupMenuShowing_Vis_bankpost,
                ShowBankPostEt)
            {
                Shortcut = Shortcut.CtrlB,
                BeginGroup = true,
                Tag = sender
            };
            ((DXSubMenuItem)e.Menu).Items.Add(submLinieEt);


            submLinieEt = new DXMenuItem(BankAfstemningUI.Properties.Resources.MainForm_Matchgv_PopupMenuShowing_Fortryd_afstemning, CancelAfstem)
            {
                Shortcut = Shortcut.CtrlF,
                BeginGroup = true,
                Tag = sender
            };
            ((DXSubMenuItem)e.Menu).Items.Add(submLinieEt);
        }

        /// <summary>
        /// Keyboard counterparts of the two popup-menu items; keys pressed without Ctrl are
        /// ignored.
        /// </summary>
        private void Matchgv_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Control) return;

            switch (e.KeyCode)
            {
                case Keys.B:
                    ShowBankPost();
                    break;
                case Keys.F:
                    UnmergeTransactions(UnmergeLevel.Soft);
                    break;
            }
        }

        /// <summary>
        /// Switching the timer off and on again restarts its interval, so each new message stays
        /// for a full interval before statustimer_Tick clears it. DoEvents lets the label repaint
        /// during long work on the UI thread. With setTimer false, the message stays until the next
        /// call.
        /// </summary>
        private void SetStatusLbl(string message, bool setTimer = true)
        {
            statustimer.Enabled = false;
            statuslbl.Caption = message;
            Application.DoEvents();
            statustimer.Enabled = setTimer;
        }

        /// <summary>
        /// Event-style overload that passes the update to UiThread. Any exception is swallowed, so
        /// a failed status update does not interrupt the sync that reports it.
        /// </summary>
        private void DoShowSyncInfo(object sender, string info)
        {
            try
            {
                this.UiThread(() =>
                {
                    synctext.Caption = info;
                    Application.DoEvents();
                });
            }
            catch
            {
                // Ignore
            }
        }

        /// <summary>
        /// Same restart pattern as SetStatusLbl, but for the sync text and its own timer.
        /// </summary>
        private void DoShowSyncInfo(string message, bool setTimer = true)
        {
            syncStatusTimer.Enabled = false;
            synctext.Caption = message;
            Application.DoEvents();
            syncStatusTimer.Enabled = setTimer;
        }

        /// <summary>
        /// One-shot: the timer disables itself and clears the sync text.
        /// </summary>
        private void syncStatusTimer_Tick(object sender, EventArgs e)
        {
            syncStatusTimer.Enabled = false;
            synctext.Caption = "";
        }


        /// <summary>
        /// One-shot: the timer disables itself and clears the status text.
        /// </summary>
        private void statustimer_Tick(object sender, EventArgs e)
        {
            statustimer.Enabled = false;
            statuslbl.Caption = "";
        }

        private void CancelAllButton_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Dialogs.QuestionBox(BankAfstemningUI.Properties.Resources.MainForm_fortrydallebtn_ItemClick_Onsker_du_at_fortryde_alle_afstemninger_i_aktuel_vindue___,
                BankAfstemningUI.Properties.Resources.MainForm_Matchgv_PopupMenuShowing_Fortryd_afstemning,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1) == DialogResult.OK)
            {
                // AllVisible limits the undo to the current view, while the handler below uses
                // All.
                UnmergeTransactions(UnmergeLevel.AllVisible);
            }
        }

        private void barButtonItem54_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (Dialogs.QuestionBox(BankAfstemningUI.Properties.Resources.MainForm_fortrydallebtn_ItemClick_Onsker_du_at_fortryde_alle_afstemninger,
                BankAfstemningUI.Properties.Resources.MainForm_Matchgv_PopupMenuShowing_Fortryd_afstemning,
                MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1) == DialogResult.OK)
            {
                UnmergeTransactions(UnmergeLevel.All);
            }
        }

        /// <summary>
        /// Widens the progress panel to 450 for the duration of the sync and restores it to 225
        /// afterwards. The finally block reloads account lists and alarms even when syncing throws.
        /// UpdateData, the status text and the error dialog run only when no exception escapes.
        /// </summary>
        private async Task SynkMyAccount(ExternalAccountList accounts, bool autoMatch, bool smartFetch = false)
        {
            progressPanel1.Caption = BankAfstemningUI.Properties.Resources.MainForm_SynkMyAccount_Vent_venligst;
            progressPanel1.Description = BankAfstemningUI.Properties.Resources.MainForm_SynkMyAccount_Henter_data___;

            progresspanel.Width = 450;
            progresspanel.BringToFront();
            SetProgressPosition();
            progresspanel.Visible = true;
            Application.DoEvents();

            var infoMessages = new UserMessages();

            try
            {
                // The counter starts at 1 for the "x of y" progress text.
                int no = 1;
                // The sync works on a clone, so the account list passed in is not iterated while
                // data reloads.
                ExternalAccountList list = accounts.Clone(true);
                int antal = list.Count;

                await SynkMyAccountList(autoMatch, smartFetch, list, no, antal, infoMessages);
            }
            finally
            {
                progresspanel.Width = 225;
                progresspanel.Visible = false;
                PersistentData.ReLoadVisibleBankAccountList(false, LinkedIdChanged);
                HandleAdditionalBankData(PersistentData.VisibleBankAccountList);

                PersistentData.CheckKontoAlarm(PersistentData.AllExternalAccounts);

                UpdateAccountListAfstem(GetSelectedAccountId(), false);
                PersistentData.AccountsPage.RefreshData();
            }

            UpdateData(new UpdateBehavior());
            SetStatusLbl(Resources.MainForm_SynkMyAccount_Data_opdateret);

            // No_New_Data is recorded as an error, so accounts without new data also bring up this
            // dialog.
            if (infoMessages.HasError())
            {
                InfoMessageUc.ShowInfoDialog(Resources.Program_Main_BankAccountSynk, infoMessages);                
            }
        }

        /// <summary>
        /// Returns null unless the experimental statement-period feature is active, in which case
        /// the sync gets no end date.
        /// </summary>
        private DateTime? GetPeriodToDateIfSet()
        {
            if (!ExperimentalFeatures.Instance.IsExperimentalTypeActive(BankafstemningEnum.Experimental.GetStatementPeriod))
            {
                return null;
            }

            return PersistentData.AfstemToDate;
        }

        /// <summary>
        /// Processes accounts one at a time. no is passed by value and is increased only for
        /// non-manual accounts, while antal counts every account. Example: three accounts with a
        /// manual one in the middle show "1 af 3" and "2 af 3".
        /// </summary>
        private async Task SynkMyAccountList(bool autoMatch, bool smartFetch, ExternalAccountList workList, int no, int antal, UserMessages infoMessages)
        {
            foreach (var account in workList)
            {
                BankAccount ba = PersistentData.ExternalAccountToLinkedBankAccount(account);
                // Accounts without a linked bank account are skipped with no message.
                if (ba == null) continue;

                SyncResult resSync = SyncResult.Success;

                if (ba.IsManual)
                {
                    resSync = ImportInternalAccount(ba, resSync);
                }
                else
                {
                    Working(progressPanel1.Caption, string.Format(BankAfstemningUI.Properties.Resources.MainForm_SynkMyAccount_Henter_transaktioner_for_konto___0_____1__af__2_____, ba.Name.SafeSubstring(0, 30), no++, antal), true);
                    // Task.Run moves the blocking fetch off the UI thread, and the await keeps
                    // accounts in sequence. The reserved-postings flag is the inverse of the
                    // ReserveredePoster setting.
                    resSync = await Task.Run<SyncResult>(() => PersistentData.BankDataApi.SynchronizeBankAccountDataFromViia(account.LinkedAccountId.GetValueOrDefault(), PersistentData.AfstemFromDate, GetPeriodToDateIfSet(), !SystemData.Instance.SystemSetting.ReserveredePoster, Translator.Instance, SystemData.Instance.SystemSetting.HandleDoubleTransactions, SystemData.Instance.SystemSetting.AutoMarkLevels, smartFetch));
                    // Login_Error and Error add the same message text. Any result not listed adds
                    // nothing and is not Success, so it is not auto-matched.
                    switch (resSync)
                    {
                        case SyncResult.Login_Error:
                            infoMessages.AddError(BankAfstemningUI.Properties.Resources.MainForm_SynkMyAccount_Fejl_ved_hent___, string.Format(BankAfstemningUI.Properties.Resources.MainForm_SynkMyAccount_Login_til_bank___0___fejlede__kontakt_bankansvarlig__, account.GetAccountIdentification()));
                            break;
                        case SyncResult.No_New_Data:
                            infoMessages.AddError(BankAfstemningUI.Properties.Resources.MainForm_SynkMyAccount_Ingen_nye_data___, string.Format(Resources.MainForm_SynkMyAccount_NoNewData, account.GetAccountIdentification(), Environment.NewLine));
                            break;
                        case SyncResult.Error:
                            infoMessages.AddError(BankAfstemningUI.Properties.Resources.MainForm_SynkMyAccount_Fejl_ved_hent___, string.Format(BankAfstemningUI.Properties.Resources.MainForm_SynkMyAccount_Login_til_bank___0___fejlede__kontakt_bankansvarlig__, account.GetAccountIdentification()));
                            break;
                    }
                }

                // Auto-match runs only for a Success result. Manual accounts that are not imported
                // from the BririZa database come back as No_New_Data and are therefore never
                // auto-matched.
                if (resSync == SyncResult.Success) 
                {
                    if (autoMatch)
                    {
                        Working(progressPanel1.Caption, string.Format(BankAfstemningUI.Properties.Resources.MainForm_SynkMyAccount_Automatch__0_, account.Name), true);
                        // Fills the reconciliation dates from the selection only when they are
                        // unset, before auto-matching uses them.
                        HandleFromToDate();
                        AutoMergeTransaction(workList, account, true);
                    }
                }
            }
        }

        /// <summary>
        /// A date at or below DateTime.MinValue counts as unset and is replaced by the selected
        /// from-date or to-date. Dates that are already set are left unchanged.
        /// </summary>
        private void HandleFromToDate()
        {
            if (PersistentData.AfstemFromDate <= DateTime.MinValue)
            {
                PersistentData.AfstemFromDate = GetSelectedFromDate();
            }

            if (PersistentData.AfstemToDate <= DateTime.MinValue)
            {
                PersistentData.AfstemToDate = GetSelectedToDate();
            }
        }

        /// <summary>
        /// Returns the incoming res unchanged for the BririZa API import type, after updating the
        /// account from that source from AfstemFromDate. A null account counts as Success.
        /// </summary>
        private SyncResult ImportInternalAccount(BankAccount ba, SyncResult res)
        {
            if (ba == null) return SyncResult.Success;

            if (ba.ImportType == (int)BankFileParser.Enums.FileBankType.DsBoligApi)
            {
                BoligHelper.UpdateDsBankAccountFromBririZa(ba, PersistentData.AfstemFromDate);
            }
            else 
            {
                // Any import type other than the BririZa database has nothing to import here, so
                // it reports No_New_Data rather than Success.
                res = SyncResult.No_New_Data;
            }

            return res;
        }
    }
}
