/*
 * Removes duplicate bank transactions, maps keyboard shortcuts on the bank grid, computes running
 * balances for the bank and external grids, moves between linked bank and external postings, and
 * approves reconciliations. Duplicate cleanup runs in a fixed order: collect the candidate rows,
 * get a confirmation or a comment, remove the rows, save, then reload. The approval methods save
 * the report page's filter and find text, clear them, navigate to and refresh the report, call
 * Godkend, and put the filters back in a finally block. All of these read and change the state
 * held in PersistentData and SystemData.Instance, such as the chosen account, the reconciliation
 * dates and the system settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Components;
using BankAfstemningUI.DisplayClasses;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using KonvUiToolbox;
using KonvBririZaToolbox.Generel;
using KonvToolbox;
using KonvToolboxWin;
using Microsoft.Toolkit.Uwp.Notifications;

namespace BankAfstemningUI
{
    public partial class MainForm : RibbonForm
    {
        /// <summary>
        /// The rows from GetCleanupRows are confirmed, and perhaps commented, through
        /// CommentDoubles before anything is removed. Any exception from collecting, removing or
        /// saving is shown through PersistentData.ShowError, and no reload follows.
        /// </summary>
        private void DoDubletCleanup()
        {
            try
            {
                var doRows = GetCleanupRows();

                // doRows.Any() is the starting value of the result. With an empty list the comment
                // dialog is skipped but the question box still appears. Whatever the answer, false
                // comes back, so nothing is removed or saved.
                var ok = CommentDoubles(doRows.Any(), doRows);
                if (!ok) return;

                // By this point CommentDoubles may already have marked each row with the comment.
                // Removal runs only after the user has confirmed.
                foreach (var row in doRows)
                {
                    row.DoRemove();
                }

                // The removals are saved before UpdateData reloads the grids, so the reload
                // reflects them.
                PersistentData.BankTransactionList.UpdateBankTransactions(SystemData.Instance.ActiveUser, true);
                UpdateData(new UpdateBehavior());
            }
            catch (Exception ex)
            {
                PersistentData.ShowError(ex.FlattenException(), true,
                    Properties.Resources.MainForm_DoDubletCleanup_Der_opstod_en_fejl);
            }
        }

        /// <summary>
        /// Returns the incoming ok flag, or false when the user cancels. If the CommentDoubles
        /// setting is on and there are rows, the user must give a comment. In every other case a
        /// plain OK/Cancel question is asked.
        /// </summary>
        private static bool CommentDoubles(bool ok, List<BankTransaction> rows)
        {
            if (SystemData.Instance.SystemSetting.CommentDoubles && ok)
            {
                // The dialog is prefilled with the active user's initials and the current time.
                var gd = new GodkendDlg(SystemData.Instance.ActiveUser.UserInit, DateTime.Now, "",
                    "", true, 5)
                {
                    Text = Properties.Resources.MainForm_BankTransgvDubletPoster_Markering_af_dubletter___
                };
                if (gd.ShowDialog() == DialogResult.OK)
                    foreach (var row in rows)
                    {
                        // Every selected row gets the same comment text from the dialog.
                        row.Mark(gd.Kommentar);
                    }
                else
                {
                    ok = false;
                }
            }
            else if (Dialogs.QuestionBox(Properties.Resources.MainForm_BankTransgv_DubletPoster_automark,
                Properties.Resources.MainForm_BankTransgvDubletPoster_Dublet_poster___, MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.OK)
            {
                ok = false;
            }

            return ok;
        }

        /// <summary>
        /// Picks the rows that are not mapped, ignored, auto-mapped or tilbageført, that have a
        /// positive BankAccountId, and whose DuplicateLevel is listed in ManuelMarkLevels. For
        /// example, an unmapped row with BankAccountId 0 is skipped even when its level is listed.
        /// </summary>
        private static List<BankTransaction> GetCleanupRows()
        {
            var doRows = new List<BankTransaction>();
            foreach (var row in PersistentData.BankTransactionList)
            {
                if (row.IsMapped || row.Ignore) continue;
                if (row.IsAutoMapped) continue;
                if (row.BankAccountId <= 0) continue;
                if (row.IsTilbageFoert) continue;
                // If ManuelMarkLevels holds no levels, no row qualifies and the cleanup has
                // nothing to remove.
                if (!SystemData.Instance.SystemSetting.ManuelMarkLevels.Contains(row.DuplicateLevel)) continue;
                doRows.Add(row);
            }

            return doRows;
        }

        /// <summary>
        /// Any Ctrl combination goes to HandleControlKeyDown. Shift+Delete without Ctrl deletes
        /// postings, so Ctrl+Shift+Delete is not handled here.
        /// </summary>
        private void BankTransgv_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                HandleControlKeyDown(sender, e);
            }
            else
            {
                if (e.Shift && e.KeyCode == Keys.Delete)
                {
                    BankTransgv_SletPoster(sender, e);
                }
            }
        }

        /// <summary>
        /// Holds two key maps, one for Ctrl+Shift and one for Ctrl alone. Several letters (M, T, U,
        /// Q) do paired actions in the two maps, for example Ctrl+U ignores a posting and
        /// Ctrl+Shift+U stops ignoring it. Keys not listed do nothing.
        /// </summary>
        private void HandleControlKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Shift)
                switch (e.KeyCode)
                {
                    case Keys.A:
                        MarkTilbageFoerAction(sender, e);
                        break;
                    case Keys.E:
                        BankTransgv_ExcelExport(sender, e);
                        break;
                    case Keys.F:
                        // Ctrl+Shift+F only acts when the user setting DankladdelinIEn is on.
                        if (SystemData.Instance.UserSettings.DankladdelinIEn)
                            RemoveKladdelin(sender, e);

                        break;
                    case Keys.K:
                        AddKladdelin(sender, e);
                        break;
                    case Keys.M:
                        CalculateNextBankMatch(sender, e);
                        break;
                    case Keys.N:
                        EditNote(sender, e);
                        break;
                    case Keys.O:
                        BankTransgv_ExcelValgExport(sender, e);
                        break;
                    case Keys.P:
                        BankTransgv_ExcelAllExport(sender, e);

                        break;
                    case Keys.R:
                        AddKladdelinTekst(sender, e);

                        break;
                    case Keys.T:
                        RemoveAttachedFile(sender, e);

                        break;
                    case Keys.U:
                        StopIgnoreActionBt(sender, e);

                        break;
                    case Keys.Q:
                        StopTilbageFoerActionBt(sender, e);
                        break;
                }
            else
                switch (e.KeyCode)
                {
                    case Keys.G:
                        AttachFile(sender, e);

                        break;
                    case Keys.M:
                        CalculateBankMatch(sender, e);
                        break;
                    case Keys.T:
                        AttachPdfFile(sender, e);
                        break;
                    case Keys.U:
                        IgnoreActionBt(sender, e);
                        break;
                    case Keys.Q:
                        TilbageFoerActionBt(sender, e);
                        break;
                }
        }

        /// <summary>
        /// Fills the "Unbound" column only when the grid asks for data. The data source index is
        /// turned into a row handle, so the balance follows the grid's current sort and filter
        /// order rather than the list order.
        /// </summary>
        private void ExternalTransgv_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (!(sender is GridView view)) return;
            if (e.Column.FieldName == "Unbound" && e.IsGetData)
                e.Value = GetExternalRunningValue(view.GetRowHandle(e.ListSourceRowIndex));
        }

        /// <summary>
        /// Same as the external handler, but for the bank grid and its own opening balance.
        /// </summary>
        private void BankTransgv_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (!(sender is GridView view)) return;
            if (e.Column.FieldName == "Unbound" && e.IsGetData)
                e.Value = GetBankRunningValue(view.GetRowHandle(e.ListSourceRowIndex));
        }

        /// <summary>
        /// Despite its name, the parameter receives a row handle. The result is the opening balance
        /// from primolbl.Tag plus the amounts of this row and of every row with a lower handle.
        /// Example: Tag 100 and amounts 10, -5, 20 at handles 0 to 2 give 20 + 100 - 5 + 10 = 125
        /// for handle 2. Negative handles and null rows give 0.
        /// </summary>
        private decimal GetExternalRunningValue(int listSourceRowIndex)
        {
            if (listSourceRowIndex < 0) return 0;
            if (ExternalTransgv.GetRow(listSourceRowIndex) == null) return 0;
            var amount = ((ExternalTransaction) ExternalTransgv.GetRow(listSourceRowIndex)).Amount;
            // Convert.ToDecimal turns a null Tag into 0, so a grid with no opening balance set
            // starts from zero.
            amount += Convert.ToDecimal(primolbl.Tag);
            for (var ix = listSourceRowIndex - 1; ix >= 0; ix--)
            {
                amount += ((ExternalTransaction) ExternalTransgv.GetRow(ix)).Amount;
            }

            return amount;
        }

        /// <summary>
        /// Works the same way as GetExternalRunningValue, using primolblbank.Tag as the opening
        /// balance.
        /// </summary>
        private decimal GetBankRunningValue(int listSourceRowIndex)
        {
            if (listSourceRowIndex < 0) return 0;

            if (BankTransgv.GetRow(listSourceRowIndex) == null) return 0;
            var amount = ((BankTransaction) BankTransgv.GetRow(listSourceRowIndex)).Amount;
            amount += Convert.ToDecimal(primolblbank.Tag);
            for (var ix = listSourceRowIndex - 1; ix >= 0; ix--)
            {
                // A row handle that returns no BankTransaction adds 0 instead of stopping the sum.
                amount += ((BankTransaction) BankTransgv.GetRow(ix))?.Amount ?? 0;
            }

            return amount;
        }

        /// <summary>
        /// From the focused bank row, jumps to the first linked external posting if the external
        /// grid holds it. If it does not, the linked postings open in a dialog. When the focused
        /// view is the finposgv detail view, its external row is shown in the same way: located in
        /// the main grid, or else shown alone in the dialog.
        /// </summary>
        private void ShowFinansPost()
        {
            if (!(BankTransgc.FocusedView is GridView view)) return;
            if (view.GetRow(view.FocusedRowHandle) is BankTransaction bankTrans)
            {
                // DisplayFinanspost is only reached when links exist, and the dialog opens only
                // when it returns false, meaning the first linked id is not in ExternalTransgv.
                if (bankTrans.LinkedTransactionIds.Any() && !DisplayFinanspost(bankTrans))
                {
                    ShowExternalRows(bankTrans);
                }
            }

            if (!view.Name.Equals("finposgv")) return;

            if (!(view.GetRow(view.FocusedRowHandle) is ExternalTransaction row)) return;
            if (ExternalTransgv.LocateByValue(0, ExternalTransgv.Columns["TransactionId"], row.TransactionId) >= 0)
                DisplayFinanspost(row.TransactionId, true);
            else
                ShowExternalRows(new LinkedTransactionsId {row.TransactionId});
        }

        private void ShowExternalRows(BankTransaction bankTrans)
        {
            ShowExternalRows(bankTrans.LinkedTransactionIds);
        }

        /// <summary>
        /// Builds a modal dialog holding a GridUc loaded with the external postings for the given
        /// ids. It uses the chosen account's currency flag and external table name. The grid's
        /// layout is saved once the dialog closes.
        /// </summary>
        private void ShowExternalRows(LinkedTransactionsId bankTrans)
        {
            var dlg = new UcDialog {Text = Properties.Resources.MainForm_BankModposter, FormBorderStyle = FormBorderStyle.Sizable, StartPosition = FormStartPosition.CenterParent, Prefix = "sporfrabanktrans"};

            var gu = new GridUc(false);
            gu.DoSetCaptionImage(barButtonItem17.ImageOptions.SvgImage);
            gu.DoSetCaptionImagePadding(new Padding { Top=2, Bottom = 2, Right = 10 });
            var db = ExternalPostDataset.GetExternalPostDatasetList(bankTrans,
                PersistentData.AfstemChosenAccount.BenytValuta,
                PersistentData.AfstemChosenAccount.ExternalTableName);
            gu.Init(db);
            // The dialog is sized from the grid's own size plus the dialog margins before the grid
            // is docked. After docking with Fill, the grid's size follows the dialog instead.
            dlg.Height = gu.Height + dlg.HeightMargin;
            dlg.Width = gu.Width + dlg.WidthMargin;
            gu.Dock = DockStyle.Fill;
            dlg.Controls.Add(gu);
            gu.BringToFront();
            gu.Focus();
            dlg.ShowDialog();
            gu.SaveLayout();
        }

        /// <summary>
        /// Looks up the TransactionId column from row 0. A negative handle means the id is not in
        /// the grid, and nothing happens. Otherwise the row is brought into view and, if asked, its
        /// detail rows are expanded.
        /// </summary>
        private void DisplayFinanspost(int input, bool doExpand)
        {
            var rh = ExternalTransgv.LocateByValue(0, ExternalTransgv.Columns["TransactionId"], input);
            if (rh < 0) return;
            DevExpressHelper.ActualShowGridRow(ExternalTransgv, rh);
            if (doExpand)
                ExternalTransgv.SetMasterRowExpanded(rh, true);
        }

        private bool DisplayFinanspost(BankTransaction bankTrans)
        {
            if (!bankTrans.LinkedTransactionIds.Any()) return false;
            // The Any check above ensures that FirstOrDefault and First here return the same first
            // linked id without throwing.
            if (ExternalTransgv.LocateByValue(0, ExternalTransgv.Columns["TransactionId"],
                bankTrans.LinkedTransactionIds.FirstOrDefault()) < 0) return false;
            DisplayFinanspost(bankTrans.LinkedTransactionIds.First(), true);
            return true;
        }

        /// <summary>
        /// Acts only when the focused view inside ExternalTransgc is the Matchgv detail view and
        /// its focused row is a BankTransaction. The matching bank row is then shown and expanded.
        /// </summary>
        private void ShowBankPost()
        {
            if (!(ExternalTransgc.FocusedView is GridView view)) return;
            if (!view.Name.Equals("Matchgv")) return;
            if (!(view.GetRow(view.FocusedRowHandle) is BankTransaction row)) return;
            DisplayBankPost(row.TransactionId, true);
        }

        /// <summary>
        /// Mirrors DisplayFinanspost for the bank grid: a negative handle from LocateByValue ends
        /// the call.
        /// </summary>
        private void DisplayBankPost(int postid, bool doExpand)
        {
            var rh = BankTransgv.LocateByValue(0, BankTransgv.Columns["TransactionId"], postid);
            if (rh < 0) return;
            DevExpressHelper.ActualShowGridRow(BankTransgv, rh);

            if (doExpand)
                BankTransgv.SetMasterRowExpanded(rh, true);
        }


        private void Matchgv_DoubleClick(object sender, EventArgs e)
        {
            ShowBankPost();
        }

        private void barButtonItem5_ItemClick(object sender, ItemClickEventArgs e)
        {
            SystemData.Instance.SaveLayout();
        }

        private void barButtonItem6_ItemClick(object sender, ItemClickEventArgs e)
        {
            SystemData.Instance.LoadLayout();
        }

        /// <summary>
        /// Puts the accounts visible in EAgv first, in grid order, and then the rest of
        /// ExternalAfstemAccountList. Accounts already taken from the grid are skipped, so the
        /// visible accounts come first.
        /// </summary>
        private ExternalAccountList MakeUpdateListFromAccountsStartWithVisible()
        {
            var lst = PersistentData.GetEmptyExternalAccountList();
            var tmpColl = EAgv.GetVisibleRows<ExternalAccount>();

            lst.AddRange(tmpColl);
            lst.AddRange(PersistentData.ExternalAfstemAccountList.Where(a => !tmpColl.Contains(a)));

            return lst;
        }

        /// <summary>
        /// Returns a list holding just the given account, so single-account updates can use the
        /// list-based calls.
        /// </summary>
        private ExternalAccountList MakeUpdateListFromAccounts(ExternalAccount input)
        {
            var lst = PersistentData.GetEmptyExternalAccountList();
            lst.Add(input);

            return lst;
        }

        /// <summary>
        /// Same as above for bank accounts, building the list against
        /// SystemData.Instance.ValdafenDb.
        /// </summary>
        private static BankAccountList MakeBankUpdateListFromAccounts(BankAccount input)
        {
            var lst = new BankAccountList(SystemData.Instance.ValdafenDb);
            lst.Add(input);

            return lst;
        }


        /// <summary>
        /// Approves the chosen account at the given level. Discharged only checks the account's end
        /// date and approves. The other levels enforce the divided-approval rule, show the
        /// account's report with filters cleared, and then approve. With approve false the method
        /// only shows the report. It then shows no error when no account is chosen, and it leaves
        /// the report filters cleared.
        /// </summary>
        private void GodkendtFraAfstem(GodkendelseType approvalType, ApproveLevel approveLevel, bool approve = true,
            bool shouldRefreshAddData = true)
        {
            if (PersistentData.AfstemChosenAccount == null)
            {
                if (approve)
                    PersistentData.ShowError(Properties.Resources.Fejl_prov_at_godkende_på_Rapport_siden + " (3)",
                        false, Properties.Resources.Program_Main_Fejl);
                return;
            }

            try
            {
                var selectedId = PersistentData.AfstemChosenAccount.AccountId;
                if (selectedId >= 0)
                {
                    var feedback = new UserMessages();
                    var account = PersistentData.ExternalAfstemAccountList.Find(ea => ea.AccountId == selectedId);

                    // An account id that is not in ExternalAfstemAccountList ends the call without
                    // any message.
                    if (account == null) return;

                    if (approveLevel == ApproveLevel.Discharged)
                    {
                        // A missing TilDato falls back to AfstemToDate, which passes the check. If
                        // TilDato is one day after AfstemToDate, the user must press OK to go on.
                        // Either way Godkend receives AfstemToDate, not TilDato.
                        var approvalDate = account.TilDato ?? PersistentData.AfstemToDate;
                        var canApprove = true;
                        if (approvalDate > PersistentData.AfstemToDate)
                        {
                            canApprove = Dialogs.QuestionBox(
                                              string.Format(Properties.Resources.Rapporten_Approve_Error,
                                                  approvalDate.ToShortDateString()),
                                              Properties.Resources.Rapport_Approval_Date_Validation,
                                              MessageBoxButtons.OKCancel) ==
                                          DialogResult.OK;
                        }

                        if (!canApprove)
                            return;

                        Godkend(approvalType, account, feedback,
                            PersistentData.AfstemToDate, approveLevel, false);

                        RefreshAccountInList(account);
                        EAgv.RefreshData();
                    }
                    else
                    {
                        // Under divided approval, at any level other than Started, a user without
                        // ApproveSelf cannot approve an account they reconciled themselves. A null
                        // AfstemtAf is replaced before the comparison so it does not throw.
                        if (SystemData.Instance.SystemSetting.DividedApproval &&
                            approveLevel != ApproveLevel.Started &&
                            !SystemData.Instance.ActiveUser.ApproveSelf)
                        {
                            if ((account.AfstemtAf ?? "").Equals(SystemData.Instance.ActiveUser.UserInit))
                            {
                                PersistentData.ShowError(Properties.Resources.MainForm_ApproveSelf, true,
                                    Properties.Resources.Program_Main_Fejl);
                                return;
                            }
                        }

                        // The user's report filters are saved and cleared so the chosen account's
                        // report is not hidden by them during refresh and approval.
                        var ameno = PersistentData.ReportPage.ActiveFilterString;
                        var oldText = PersistentData.ReportPage.FindFilterText;
                        try
                        {
                            PersistentData.ReportPage.ActiveFilterString = "";
                            PersistentData.ReportPage.FindFilterText = "";
                            NavigateToAfstemRapport(false, PersistentData.AfstemFromDate,
                                PersistentData.AfstemToDate);
                            PersistentData.ReportPage.RefreshRapAccounts(selectedId, false,
                                shouldRefreshAddData);
                            ShowSelectedRap(false);
                            if (!approve) return;

                            Godkend(approvalType, account, feedback,
                                PersistentData.AfstemToDate, approveLevel, false);

                            RefreshAccountInList(account);
                            EAgv.RefreshData();
                        }
                        finally
                        {
                            // The filters come back only when approve is true. The early return
                            // for approve false leaves them cleared.
                            if (approve)
                            {
                                PersistentData.ReportPage.ActiveFilterString = ameno;
                                PersistentData.ReportPage.FindFilterText = oldText;
                            }
                        }
                    }
                }
                else
                {
                    // A negative AccountId leads to a report error; approve decides how
                    // DisplayReportError reports it.
                    PersistentData.DisplayReportError(approve, " (2)");
                }
            }
            catch
            {
                // Any exception in navigation, refresh or Godkend is reported through
                // DisplayReportError instead of being thrown further.
                PersistentData.DisplayReportError(approve);
            }
        }

        /// <summary>
        /// Asks the user to confirm a bulk approval. If AfstemReportBogfor is on, one question
        /// about bookkeeping lines is asked for every approval type. Otherwise Pdf and Note share
        /// one question and Intet has another. Any other type returns false without asking.
        /// </summary>
        private bool IsOkToApprove(GodkendelseType approvalType)
        {
            if (SystemData.Instance.SystemSetting.AfstemReportBogfor)
            {
                if (DoContinueAcceptReport(
                    Properties.Resources.MainForm_Report_bogforingslinje_til_bogforingkladde,
                    Properties.Resources.MainForm_barButtonItem14_ItemClick_Godkend_afstemning))
                    return true;
            }
            else
            {
                switch (approvalType)
                {
                    case GodkendelseType.Pdf:
                    case GodkendelseType.Note:
                        if (DoContinueAcceptReport(
                            string.Format(
                                Properties.Resources
                                    .MainForm_barButtonItem14_ItemClick_Onsker_du_at_godkende_afstemningen_og_oprette_Pdf_note_på__0____,
                                PersistentData.HvorTekst()),
                            Properties.Resources.MainForm_barButtonItem14_ItemClick_Godkend_afstemning))
                            return true;
                        break;
                    case GodkendelseType.Intet:
                        if (DoContinueAcceptReport(
                            string.Format(
                                Properties.Resources
                                    .MainForm_barButtonItem14_ItemClick_Onsker_du_at_godkende_afstemningen_og_oprette_Pdf_udennote_på__0____,
                                PersistentData.HvorTekst()),
                            Properties.Resources.MainForm_barButtonItem14_ItemClick_Godkend_afstemning))
                            return true;
                        break;
                }
            }

            return false;
        }


        /// <summary>
        /// Approves every IsAttuned account in the list at the Possibles level after one
        /// confirmation. A single UserMessages collects feedback for all accounts, and it is shown
        /// once after the loop.
        /// </summary>
        private void GodkendPossiblesFromAfstem(GodkendelseType approvalType,
            ExternalAccountList accountList)
        {
            if (!IsOkToApprove(approvalType)) return;

            try
            {
                var ameno = PersistentData.ReportPage.ActiveFilterString;
                var oldText = PersistentData.ReportPage.FindFilterText;
                var feedback = new UserMessages();
                // StartWorking is paired with StopWorking in the finally block, so the progress
                // display closes even when an account fails.
                StartWorking("", Properties.Resources.GodkendFlere);
                try
                {
                    PersistentData.ReportPage.ActiveFilterString = "";
                    PersistentData.ReportPage.FindFilterText = "";
                    foreach (var workAccount in accountList.Where(workAccount => workAccount.IsAttuned))
                    {
                        var selectedId = workAccount.AccountId;
                        // Accounts with a negative id are skipped instead of ending the whole run.
                        if (selectedId < 0) continue;
                        Working(Properties.Resources.GodkendFlere,
                            string.Format(Properties.Resources.KontoNavn, workAccount.Name));

                        NavigateToAfstemRapport(false, PersistentData.AfstemFromDate, PersistentData.AfstemToDate);
                        // The report is refreshed and shown before Godkend only for Note approvals
                        // or when the report is booked. For the others Godkend runs without a
                        // freshly shown report.
                        if (approvalType == GodkendelseType.Note || SystemData.Instance.SystemSetting.AfstemReportBogfor)
                        {
                            PersistentData.ReportPage.RefreshRapAccounts(selectedId, false, true);
                            ShowSelectedRap(false);
                        }

                        Godkend(approvalType, workAccount, feedback,
                            PersistentData.AfstemToDate, ApproveLevel.Possibles, false);

                        RefreshAccountInList(workAccount);
                        // Refreshes the report for the account after approval so it shows the new
                        // state.
                        PersistentData.ReportPage.RefreshRapAccounts(workAccount.AccountId, false, true);
                    }

                    DisplayInfoMessages(feedback);
                    SetStatusLbl(approvalType == GodkendelseType.Note
                        ? Properties.Resources.MainForm_Konti_godkendtMedNote
                        : Properties.Resources.MainForm_Konti_godkendtUdenNote, true);
                }
                finally
                {
                    // Unlike the single-account path, the filters are always restored here, and
                    // EAgv is refreshed even after an exception.
                    PersistentData.ReportPage.ActiveFilterString = ameno;
                    PersistentData.ReportPage.FindFilterText = oldText;
                    EAgv.RefreshData();
                    StopWorking();
                }
            }
            catch
            {
                // The exception is reported after the finally block has restored the filters and
                // stopped the progress display.
                PersistentData.DisplayReportError(true);
            }
        }

        /// <summary>
        /// Errors take precedence: if any exist, only the error dialog is shown. Without errors,
        /// warnings are shown with OK/Cancel and a custom OK caption. The dialog result is not
        /// used. With neither, nothing is shown.
        /// </summary>
        private void DisplayInfoMessages(UserMessages messages)
        {
            if (messages.HasError())
            {
                InfoMessageUc.ShowInfoDialogExt(Properties.Resources.MainForm_ValidateApproveSettingsError, messages);
            }
            else
            {
                if (messages.Exists(e => e.InfoType == InfoMessageType.Warning))
                {
                    var buttons = new List<DialogButtonText>
                    {
                        new DialogButtonText
                        {
                            DialogButtonResult = DialogResult.OK,
                            Caption = Properties.Resources.MainForm_ValidateApproveSettings_Accepter
                        },
                    };
                    InfoMessageUc.ShowInfoDialogExt(Properties.Resources.MainForm_ValidateApproveSettingsWarning,
                        messages, MessageBoxButtons.OKCancel, buttons);
                }
            }
        }

        /// <summary>
        /// SyncControlLevel 1 adds the sync-date check failure as a warning and 2 adds it as an
        /// error. Any other value adds nothing, so the check is effectively off.
        /// </summary>
        private void AddMessageLineSync(UserMessages messages, string error)
        {
            switch (SystemData.Instance.SystemSetting.SyncControlLevel)
            {
                case 1:
                    messages.AddWarning(Properties.Resources.MainForm_IsLastSyncDateOk_synkronseringsdato_kontrol,
                        error);
                    break;
                case 2:
                    messages.AddError(Properties.Resources.MainForm_IsLastSyncDateOk_synkronseringsdato_kontrol, error);
                    break;
            }
        }

        /// <summary>
        /// Same mapping for the balance check, driven by SaldoControlLevel.
        /// </summary>
        private void AddMessageLineSaldo(UserMessages messages, string error)
        {
            switch (SystemData.Instance.SystemSetting.SaldoControlLevel)
            {
                case 1:
                    messages.AddWarning(
                        Properties.Resources.MainForm_IsUltimoSaldoOk_balancekontrol, error);
                    break;
                case 2:
                    messages.AddError(Properties.Resources.MainForm_IsUltimoSaldoOk_balancekontrol, error);
                    break;
            }
        }
    }
}
