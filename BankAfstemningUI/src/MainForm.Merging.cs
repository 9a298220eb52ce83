/*
 * Connects the reconciliation screen's two grids, external transactions in ExternalTransgv and
 * bank transactions in BankTransgv, to the lists kept in Cache.PersistentData.
 * FetchTransactionData fills both lists for the selected date range and then builds a new
 * TransactionMergeHelper from them. Merge, unmerge and ignore actions read the grid selections,
 * pass them to that helper or change row flags, and then refresh through UpdateData or the
 * UpdateChosen…RecordDisplayed methods. Most entry points return early when no account is chosen,
 * because every step reads Cache.PersistentData.AfstemChosenAccount. The StartWorking/StopWorking
 * and StartThinking/StopThinking pairs show and hide two separate busy indicators around this
 * work.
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
using BankAfstemningUI.UiHelper;
using BankFileParser;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Design;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Microsoft.Toolkit.Uwp.Notifications;
using Microsoft.Web.WebView2.WinForms;
using TalroZa;
using Environment = System.Environment;
using Size = System.Drawing.Size;
using Task = System.Threading.Tasks.Task;

namespace BankAfstemningUI
{
    public partial class MainForm : RibbonForm
    {
        /// <summary>
        /// Sets the sync status caption and tooltip for the chosen account. The title label is set
        /// before the linked bank account is looked up, so it is updated even when no linked bank
        /// account exists.
        /// </summary>
        private void SetAccountLabel()
        {
            if (Cache.PersistentData.AfstemChosenAccount == null)
            {
                return;
            }

            SetAccountTitleLabel();

            // Cleared first so that an external account with no linked bank account shows an empty
            // caption instead of the previous account's text.
            Sidstoklbl.Caption = "";
            var displayedAccount = Cache.PersistentData.ExternalAccountToLinkedBankAccount(Cache.PersistentData.AfstemChosenAccount);

            if (displayedAccount == null)
            {
                return;
            }

            // Equal timestamps pick the GetLastOkCaption text. Any difference picks
            // GetLastOkCaption2 with the other resource string. Both branches set the same tooltip
            // from LastSyncronizedResult.
            if (displayedAccount.LastSyncronized.Equals(displayedAccount.LastSyncronizedOk))
            {
                Sidstoklbl.Caption = displayedAccount.GetLastOkCaption(Properties.Resources.MainForm_SetAccountLabel_Data_sidst__ok, Cache.PersistentData.GetSubstring(displayedAccount));
                Sidstoklbl.SuperTip = Cache.PersistentData.CreateSuperToolTip(Properties.Resources.MainForm_SetAccountLabel_Opdateringsstatus, displayedAccount.LastSyncronizedResult);
            }
            else
            {
                Sidstoklbl.Caption = displayedAccount.GetLastOkCaption2(Properties.Resources.MainForm_SetAccountLabel_Data_sidst_ , Cache.PersistentData.GetSubstring(displayedAccount));
                Sidstoklbl.SuperTip = Cache.PersistentData.CreateSuperToolTip(Properties.Resources.MainForm_SetAccountLabel_Opdateringsstatus, displayedAccount.LastSyncronizedResult);
            }
        }

        /// <summary>
        /// Order matters here. Both lists must be loaded, including any older entries, before
        /// TransactionMergeHelper is built from them. The helper is replaced on each call, while an
        /// existing ExternalTransactionList is kept and only created when null. A null
        /// LinkedAccountId is passed as 0.
        /// </summary>
        private void FetchTransactionData()
        {
            if (Cache.PersistentData.AfstemChosenAccount == null)
            {
                return;
            }

            Cache.PersistentData.EnsureBankTransactionList(GetSelectedFromDate(), GetSelectedToDate());

            if (FetchOldNotAfstemte() && SystemData.Instance.SystemSetting.CheckGamleBankPoster)
            {
                Cache.PersistentData.BankTransactionList.GetOldBankTransactions(Cache.PersistentData.AfstemChosenAccount.LinkedAccountId ?? 0, GetSelectedFromDate());
            }

            if (Cache.PersistentData.ExternalTransactionList == null)
            {
                Cache.PersistentData.ExternalTransactionList = new ExternalTransactionList(SystemData.Instance.ValdafenDb, Cache.PersistentData.AfstemChosenAccount.AccountId, GetSelectedFromDate(), GetSelectedToDate(), Cache.PersistentData.AfstemChosenAccount.BenytValuta, true,
                    Cache.PersistentData.AfstemChosenAccount.ExternalTableName, Cache.PersistentData.AfstemChosenAccount.ExternalLinkTableName);
            }

            if (SystemData.Instance.SystemSetting.CheckGamleFinansPoster && FetchOldNotAfstemte())
            {
                Cache.PersistentData.ExternalTransactionList.GetOldTransactions(Cache.PersistentData.AfstemChosenAccount.AccountId, GetSelectedFromDate(), SystemData.Instance.GetBaseDateFromDate(), Cache.PersistentData.AfstemChosenAccount.BenytValuta, Cache.PersistentData.AfstemChosenAccount.ExternalTableName,
                    Cache.PersistentData.AfstemChosenAccount.ExternalLinkTableName);
            }

            // A fresh helper is built over the current list objects, so later merge and unmerge
            // calls work on whatever these lists now hold.
            Cache.PersistentData.TransactionMergeHelper = new TransactionMergeHelper(Cache.PersistentData.ExternalTransactionList, Cache.PersistentData.BankTransactionList, Cache.PersistentData.ExternalAfstemAccountList);
            UpdateTransactionLists();
        }

        /// <summary>
        /// Supplies the detail rows under an external transaction: the bank transactions whose
        /// TransactionId occurs in the master's LinkedTransactionIds.
        /// </summary>
        private void ExternalTransgv_MasterRowGetChildList(object sender, MasterRowGetChildListEventArgs e)
        {
            var master = DevExpressHelper.GetCurrentRow<ExternalTransaction>(sender, e);
            if (master == null)
            {
                return;
            }

            e.ChildList = Cache.PersistentData.BankTransactionList.Where(bt => bt.TransactionId == master.LinkedTransactionIds.Find(i => i == bt.TransactionId)).ToList();

            // When the in-memory bank list holds no match, the linked bank rows are loaded by the
            // master's own TransactionId instead.
            if (e.ChildList.Count <= 0)
            {
                e.ChildList = Cache.PersistentData.BankTransactionList.LoadFromExternalId(new List<int> {master.TransactionId}, false);
            }
        }

        /// <summary>
        /// Colours every cell of the external account grid by IsAttuned and row selection, with one
        /// foreground colour for all rows. Only the "DrawOnIt" column, with a normal license and a
        /// manual row, is drawn by hand. All other cells keep default painting with the adjusted
        /// appearance, because e.Handled stays false.
        /// </summary>
        private void EAgv_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (sender is not GridView view || view.GetRow(e.RowHandle) is not ExternalAccount row)
            {
                return;
            }

            var isSelected = view.GetSelectedRows().Contains(e.RowHandle);
            e.Appearance.BackColor = row.IsAttuned ? e.Appearance.BackColor = ColorHelper.AttunedBackgroundColor(isSelected) : e.Appearance.BackColor = ColorHelper.NotAttunedBackgroundColor(isSelected);
            e.Appearance.ForeColor = ColorHelper.AttunedForegroundColor;

            if (!e.Column.Name.Equals("DrawOnIt"))
            {
                return;
            }

            if (!(Cache.PersistentData.HasNormalLicense() && e.Column.Name == "DrawOnIt" && row.IsManual))
            {
                return;
            }

            DrawManualImage(e, row);
        }

        /// <summary>
        /// Picks the icon for a manual account. barButtonItem12's SVG is used when the linked bank
        /// account's ImportType is 15. Otherwise, including when there is no linked bank account,
        /// barButtonItem5's SVG is used. The icon is rendered at 0.8 scale with the palette of the
        /// current look and feel.
        /// </summary>
        private void DrawManualImage(RowCellCustomDrawEventArgs e, ExternalAccount row)
        {
            var bankAccount = Cache.PersistentData.ExternalAccountToLinkedBankAccount(row);
            var isFromManualFile = false;
            if (bankAccount != null)
            {
                isFromManualFile = bankAccount.ImportType == 15;
            }

            var svgPaletteProvider = SvgPaletteHelper.GetSvgPalette(LookAndFeel, ObjectState.Normal);
            var image = isFromManualFile ? barButtonItem12.ImageOptions.SvgImage.Render(svgPaletteProvider, 0.8) : barButtonItem5.ImageOptions.SvgImage.Render(svgPaletteProvider, 0.8);
            DrawImage(e, image);
            // Marks the cell handled so the grid does not paint its own content over the icon.
            e.Handled = true;
        }

        /// <summary>
        /// Paints the cell background over slightly enlarged bounds and then draws the image
        /// unscaled at the top-left corner.
        /// </summary>
        private static void DrawImage(RowCellCustomDrawEventArgs e, Image img)
        {
            // Moves the left and top edges out by one pixel and keeps the right and bottom edges
            // fixed. For example, bounds (10, 20, 100, 18) become (9, 19, 101, 19), so the right
            // edge stays at 110 and the bottom at 38.
            var bounds = e.Bounds;
            bounds.X -= 1;
            bounds.Y -= 1;
            bounds.Width += 1;
            bounds.Height += 1;

            Brush backBrush = e.Appearance.GetBackBrush(e.Cache);
            e.Graphics.FillRectangle(backBrush, bounds);
            e.Graphics.DrawRectangle(new Pen(backBrush), bounds);
            e.Graphics.DrawImage(img, bounds.X, bounds.Y);
        }

        /// <summary>
        /// Reconciles the selected external rows with the selected bank rows, but only when their
        /// amount totals are exactly equal. For example, 100 + 50 against a single bank row of 150
        /// proceeds, while 149.99 shows an error with both totals. Any exception from selection,
        /// merging or refreshing is shown as a message instead of being thrown.
        /// </summary>
        private void MergeTransactions(User user)
        {
            try
            {
                if (!GetSelectedTransactions(out var externalRows, out var bankRows))
                {
                    return;
                }

                var extSum = externalRows.Sum(et => et.Amount);
                var bankSum = bankRows.Sum(bt => bt.Amount);
                if (extSum == bankSum)
                {
                    // Rows flagged Ignore or IsTilbageFoert on either side block the whole merge,
                    // even when the totals match.
                    if (externalRows.Exists(c => c.Ignore) || bankRows.Exists(c => c.Ignore) || externalRows.Exists(c => c.IsTilbageFoert) || bankRows.Exists(c => c.IsTilbageFoert))
                    {
                        Cache.PersistentData.ShowError(Properties.Resources.MainForm_MergeTransactions_Ignorerede_eller_tilbageførte_poster_kan_ikke_afstemmes);
                    }
                    else
                    {
                        Cache.PersistentData.TransactionMergeHelper.MergeTransactions(user, externalRows, bankRows, settings: SystemData.Instance.UserSettings, calcMethodParams: Cache.PersistentData.GetCalcMethodParams());
                        // Reloads both sides after a successful merge so the grids show the new
                        // mapping state.
                        UpdateData(new UpdateBehavior(true, true));
                    }
                }
                else
                {
                    // Format arguments {0} and {2} are line breaks, {1} is the external total and
                    // {3} is the bank total.
                    Cache.PersistentData.ShowError(string.Format(Properties.Resources.MainForm_MergeTransactions_De_valgte_poster_kan_ikke_afstemmes__summen_stemmer_ikke__0___Bogført___1___2___Bank___3_, Environment.NewLine, extSum, Environment.NewLine, bankSum));
                }
            }
            catch (Exception ex)
            {
                Cache.PersistentData.ShowError(ex.Message);
            }
        }

        /// <summary>
        /// Always returns false, so a bool method can report a failure and stop in one statement,
        /// as GetSelectedTransactions does.
        /// </summary>
        private bool SetErrorLabel(string caption)
        {
            SetStatusLbl(caption, true);
            return false;
        }

        /// <summary>
        /// Checks in order for a chosen account, a merge helper, selected external rows and
        /// selected bank rows. The first failed check writes its message to the status label and
        /// returns false. Out values are only complete when the result is true. After an early exit
        /// bankRows, and possibly externalRows, are still null.
        /// </summary>
        private bool GetSelectedTransactions(out List<ExternalTransaction> externalRows, out List<BankTransaction> bankRows)
        {
            externalRows = null;
            bankRows = null;

            if (Cache.PersistentData.AfstemChosenAccount == null)
            {
                return SetErrorLabel(Properties.Resources.MainForm_MergeTransactions_Ingen_konto_valgt___);
            }

            if (Cache.PersistentData.TransactionMergeHelper == null)
            {
                return SetErrorLabel(Properties.Resources.MainForm_MergeTransactions_Mergehelper_fejl___);
            }

            externalRows = DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv);

            if (!externalRows.Any())
            {
                return SetErrorLabel(Properties.Resources.MainForm_MergeTransactions_Ingen_bogholderiposter_valgt___);
            }

            bankRows = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv);
            // The short-circuit means the status message is set only when no bank rows are
            // selected.
            return bankRows.Any() || SetErrorLabel(Properties.Resources.MainForm_MergeTransactions_Ingen_bankposter_valgt___);
        }

        private void StartWorking()
        {
            // Uses the default description and caption texts.
            StartWorking(Properties.Resources.MainForm_StartWorking_Henter_data___, Properties.Resources.MainForm_StartWorking_Vent_venligst);
        }

        private void StartWorking(string description)
        {
            StartWorking(description, Properties.Resources.MainForm_StartWorking_Vent_venligst);
        }

        /// <summary>
        /// Calls Working without its own DoEvents and runs the message loop once, after the panel
        /// is shown and brought to front. This lets the panel paint before the calling code blocks
        /// the UI thread. Application.DoEvents also processes any other queued input at that point.
        /// </summary>
        private void StartWorking(string description, string caption)
        {
            Working(caption, description, false);
            progresspanel.Visible = true;
            progresspanel.BringToFront();
            Application.DoEvents();
        }

        /// <summary>
        /// Uses the separate workingpp element, independent of progresspanel, so it can be shown
        /// while the progress panel is hidden or visible.
        /// </summary>
        private void StartThinking()
        {
            workingpp.Visible = true;
            workingpp.Caption = Properties.Resources.Calculating;
            Application.DoEvents();
        }

        private void StopThinking()
        {
            workingpp.Caption = "";
            workingpp.Visible = false;
            Application.DoEvents();
        }

        /// <summary>
        /// Clears the texts before hiding the panel, so the next StartWorking does not briefly show
        /// stale text.
        /// </summary>
        private void StopWorking()
        {
            Working(string.Empty, string.Empty, false);
            progresspanel.Visible = false;
        }

        /// <summary>
        /// Takes caption before description, the reverse of StartWorking's parameter order.
        /// DoEvents runs only when doUpdate is true.
        /// </summary>
        private void Working(string caption, string description, bool doUpdate = true)
        {
            progressPanel1.Caption = caption;
            progressPanel1.Description = description;
            if (doUpdate)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// When the focused view is the detail view "Matchgv" (bank rows nested under an external
        /// row), only the first selected bank row is unmerged. Otherwise the selected external rows
        /// are unmerged together, limited to those with IsMapped. The caller is responsible for
        /// refreshing afterwards.
        /// </summary>
        private void UnmergeExternal()
        {

            if (ExternalTransgc.FocusedView is GridView view && view.Name.Equals("Matchgv"))
            {
                var tList = DevExpressHelper.GetSelectedRowsData<BankTransaction>(view);
                if (tList.Any())
                {
                    Cache.PersistentData.TransactionMergeHelper.UnmergeBankTransaction(SystemData.Instance.ActiveUser, tList[0], settings: SystemData.Instance.UserSettings, calcMethodParams: Cache.PersistentData.GetCalcMethodParams());
                }
            }
            else
            {
                var list = DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv).Where(e => e.IsMapped).ToList();
                if (list.Any())
                {
                    Cache.PersistentData.TransactionMergeHelper.UnmergeExternalTransactions(SystemData.Instance.ActiveUser, list, settings: SystemData.Instance.UserSettings, calcMethodParams: Cache.PersistentData.GetCalcMethodParams());
                }
            }
        }

        /// <summary>
        /// Mirror of UnmergeExternal for the bank grid. In the nested "finposgv" view only the
        /// first selected external row is unmerged. Otherwise the selected bank rows with IsMapped
        /// are unmerged together.
        /// </summary>
        private void UnMergeBank()
        {
            if (BankTransgc.FocusedView is GridView view && view.Name.Equals("finposgv"))
            {
                var tList = DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(view);
                if (tList.Any())
                {
                    Cache.PersistentData.TransactionMergeHelper.UnmergeExternalTransaction(SystemData.Instance.ActiveUser, tList[0], settings: SystemData.Instance.UserSettings, calcMethodParams: Cache.PersistentData.GetCalcMethodParams());
                }
            }
            else
            {
                var list = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv).Where(e => e.IsMapped).ToList();
                if (list.Any())
                {
                    Cache.PersistentData.TransactionMergeHelper.UnmergeBankTransactions(SystemData.Instance.ActiveUser, list, settings: SystemData.Instance.UserSettings, calcMethodParams: Cache.PersistentData.GetCalcMethodParams());
                }
            }
        }

        /// <summary>
        /// Single unmerges the selection and Current unmerges the rows GetFilteredData returns for
        /// one grid. The active grid decides which side is used; any active control other than
        /// BankTransgc counts as the external side. All covers both grids. The finally block always
        /// hides the progress panel, even when an exception, including the
        /// ArgumentOutOfRangeException for an unknown level, leaves the method. UpdateData runs
        /// only on success.
        /// </summary>
        private void UnmergeTransactions(UnmergeLevel level)
        {
            // Without a helper there is nothing to unmerge, so no progress panel is shown.
            if (Cache.PersistentData.TransactionMergeHelper == null)
            {
                return;
            }

            StartWorking(Properties.Resources.MainForm_UnmergeTransactions_Fortryder_afstemning_er____);

            try
            {
                switch (level)
                {
                    case UnmergeLevel.Single:
                        if (ActiveControl == BankTransgc)
                        {
                            UnMergeBank();
                        }
                        else
                        {
                            UnmergeExternal();
                        }

                        break;
                    case UnmergeLevel.Current:
                        if (ActiveControl == BankTransgc)
                        {
                            UnMergeAllBankTransactions();
                        }
                        else
                        {
                            UnMergeAllExternalTransactions();
                        }

                        break;
                    case UnmergeLevel.All:
                        UnMergeAllBankTransactions();
                        UnMergeAllExternalTransactions();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(level), level, null);
                }

                UpdateData(new UpdateBehavior(true, true));
            }
            finally
            {
                StopWorking();
            }
        }

        /// <summary>
        /// Passes every row that GetFilteredData returns for the external grid to the helper. No
        /// IsMapped filter is applied here, unlike the selection-based path.
        /// </summary>
        private void UnMergeAllExternalTransactions()
        {
            var list = DevExpressHelper.GetFilteredData<ExternalTransaction>(ExternalTransgv);
            if (list.Any())
            {
                Cache.PersistentData.TransactionMergeHelper.UnmergeExternalTransactions(SystemData.Instance.ActiveUser, list, settings: SystemData.Instance.UserSettings, calcMethodParams: Cache.PersistentData.GetCalcMethodParams());
            }
        }

        /// <summary>
        /// Bank-side counterpart of UnMergeAllExternalTransactions, equally without an IsMapped
        /// filter.
        /// </summary>
        private void UnMergeAllBankTransactions()
        {
            var list = DevExpressHelper.GetFilteredData<BankTransaction>(BankTransgv);
            if (list.Any())
            {
                Cache.PersistentData.TransactionMergeHelper.UnmergeBankTransactions(SystemData.Instance.ActiveUser, list, settings: SystemData.Instance.UserSettings, calcMethodParams: Cache.PersistentData.GetCalcMethodParams());
            }
        }

        /// <summary>
        /// Marks the selected external rows as ignored. The whole action is refused if any selected
        /// row is mapped. Rows already ignored or flagged IsTilbageFoert are left unchanged. The
        /// changed list is then handed on through UpdateChosenExternalRecordDisplayed.
        /// </summary>
        private void IgnoreActionEt(object sender, EventArgs e)
        {
            if (!Cache.PersistentData.ChosenAllowed())
            {
                return;
            }

            var list = DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv);
            if (list.Exists(et => et.IsMapped))
            {
                Cache.PersistentData.ShowError(Properties.Resources.MainForm_IgnoreActionEt_Afstemte_poster_kan_ikke_ignoreres);
                return;
            }

            foreach (var et in list)
            {
                if (et.IsMapped || et.IsTilbageFoert || et.Ignore)
                {
                    continue;
                }

                et.Ignore = true;
            }

            UpdateChosenExternalRecordDisplayed();
        }

        /// <summary>
        /// Rebuilds the external account list and repaints EAgv, so the IsAttuned colours reflect
        /// the latest reconciliation state.
        /// </summary>
        private void UpdateEaGrid()
        {
            if (Cache.PersistentData.AfstemChosenAccount == null)
            {
                return;
            }

            HandleExternalAfstemAccountList();
            EAgv.RefreshData();
        }

        /// <summary>
        /// Bank rows get both duplicate work and value translation, while external rows get
        /// translation only.
        /// </summary>
        private void StartBackGroundWorkBank()
        {
            Cache.PersistentData.BackGroundWorkerHandler.RunDuplicateWork(GetDuplicateWorkerData(Cache.PersistentData.BankTransactionList));
            Cache.PersistentData.BackGroundWorkerHandler.TranslateWork.TranslateValues(Cache.PersistentData.BankTransactionList);
        }

        private void StartBackGroundWorkExternal()
        {
            Cache.PersistentData.BackGroundWorkerHandler.TranslateWork.TranslateValues(Cache.PersistentData.ExternalTransactionList);
        }

        /// <summary>
        /// Expects a chosen account, because AfstemChosenAccount is read without a null check. A
        /// missing list is created for the selector dates. An existing list is reloaded with
        /// unmapped rows for the cached AfstemFromDate and AfstemToDate.
        /// </summary>
        private void UpdateBankTransactionsData()
        {
            if (Cache.PersistentData.BankTransactionList == null)
            {
                Cache.PersistentData.EnsureBankTransactionList(GetSelectedFromDate(), GetSelectedToDate());
            }
            else
            {
                Cache.PersistentData.BankTransactionList.GetUnMappedBankTransactions(Cache.PersistentData.AfstemChosenAccount.LinkedAccountId ?? 0, Cache.PersistentData.AfstemFromDate, Cache.PersistentData.AfstemToDate);
            }

            // Extra categories are loaded only when at least one of the three show flags is on,
            // using the selector dates.
            if (Cache.PersistentData.ShowAfstemteTransactions || Cache.PersistentData.ShowSkalIkkeAfstemmesTransactions || Cache.PersistentData.ShowTilbageForteTransactions)
            {
                Cache.PersistentData.BankTransactionList?.ToggleTransactions(Cache.PersistentData.AfstemChosenAccount.LinkedAccountId ?? 0, Cache.PersistentData.ShowAfstemteTransactions, Cache.PersistentData.ShowSkalIkkeAfstemmesTransactions, Cache.PersistentData.ShowTilbageForteTransactions, GetSelectedFromDate(), GetSelectedToDate());
            }

            StartBackGroundWorkBank();
        }

        /// <summary>
        /// Calls UpdateBankTransactions on the list first, then reloads it, repaints the bank grid
        /// and refreshes the account grid. Reloading first would drop the current row changes.
        /// </summary>
        private void UpdateChosenBankRecordDisplayed()
        {
            Cache.PersistentData.BankTransactionList.UpdateBankTransactions(SystemData.Instance.ActiveUser, true);
            UpdateBankTransactionsData();
            RefreshBankTransGv();
            UpdateEaGrid();
        }

        /// <summary>
        /// UpdateData runs only when an account is chosen. The grid repaint and account refresh run
        /// either way.
        /// </summary>
        private void UpdateChosenExternalRecordDisplayed()
        {
            Cache.PersistentData.ExternalTransactionList.UpdateExternalTransactions(BankAfstemning.SystemData.Instance.ActiveUser,
                BankAfstemning.SystemData.Instance.GetGlobalSettings(false), Cache.PersistentData.GetExternalTransactionTableName(), Cache.PersistentData.GetMappingTableName(), true);
            StartBackGroundWorkExternal();
            if (Cache.PersistentData.AfstemChosenAccount != null)
            {
                UpdateData(new UpdateBehavior());
            }

            RefreshExternalTransGv();
            UpdateEaGrid();
        }

        /// <summary>
        /// Clears Ignore on every selected external row, whether or not it is mapped, and then
        /// passes the list on through the same update path that IgnoreActionEt uses.
        /// </summary>
        private void StopIgnoreActionEt(object sender, EventArgs e)
        {
            if (!Cache.PersistentData.ChosenAllowed())
            {
                return;
            }

            var list = DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv);
            foreach (var et in list)
            {
                if (et.Ignore)
                {
                    et.Ignore = false;
                }
            }

            UpdateChosenExternalRecordDisplayed();
        }
    }
}
