/*
 * Adds the context-menu, reversal, Excel-export, duplicate and translation actions of the main
 * form for the external and bank transaction grids. Reversal actions set or clear flags on the
 * selected external rows and then redraw the chosen record. The full bank export swaps the bank
 * grid's data source to a freshly built list with opening and closing rows, sorts it by date,
 * exports it, and then restores the persistent list and the saved layout. Duplicate marking
 * filters the selected bank rows by the sign of their account id, asks for confirmation or a
 * comment, saves, starts background duplicate work and refreshes. Two worker completion handlers
 * push the visible bank accounts into the account lists and redraw the grid.
 */
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using BankAfstemningUI.BackgroundWorkers;
using BankAfstemningUI.Cache;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using DevExpress.Utils.Drawing;
using DevExpress.XtraBars.Ribbon;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.Export;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;

namespace BankAfstemningUI
{
    public partial class MainForm : RibbonForm
    {
        #region TilbageFoerEt

        /// <summary>
        /// Marks the selected external rows as reversed. The whole action is refused if any
        /// selected row is already reconciled or ignored. When the system setting requires
        /// reversals to net to zero, the selected amounts must also sum to zero.
        /// </summary>
        void TilbageFoerActionEt(object sender, EventArgs e)
        {
            // Returns without any change or message when the current choice does not allow
            // editing.
            if (!PersistentData.ChosenAllowed()) return;
            var tList = DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv);
            // All or nothing: a single mapped or ignored row in the selection stops the action for
            // every row.
            if (tList.Exists(et => et.IsMapped || et.Ignore))
            {
                PersistentData.ShowError(Properties.Resources.MainForm_TilbageFoerActionEt_Afstemte_poster_kan_ikke_tilbagefoeres);
                return;
            }

            // Example: amounts +100 and -100 give a total of 0, which passes the check below; +100
            // and -90 give 10, which is rejected when the setting is on.
            var total = tList.Sum(et => et.Amount);

            if (SystemData.Instance.SystemSetting.TilbageforSkalINul && total != 0)
            {
                PersistentData.ShowError(Properties.Resources.MainForm_TilbageFoerActionEt_SkalGaaINul);
                return;
            }

            // Mapped and ignored rows were already refused above, so in practice this filter only
            // skips rows that are already flagged.
            foreach (var et in tList.Where(et => !et.IsTilbageFoert && !et.IsMapped && !et.Ignore))
                et.IsTilbageFoert = true;

            // Redraws the chosen external record so the new flags show.
            UpdateChosenExternalRecordDisplayed();
        }

        // Supports automatic detection of transactions that matches the selected transactions
        // such that they can be easily cleared by marking them and clearing them in one swoop.
        void MarkTilbageFoerActionEt(object sender, EventArgs e)
        {
            if (!PersistentData.ChosenAllowed()) return;

            // Passes the grid and the whole external transaction list, converted to a list of
            // BaseTransAction, so matching candidates come from the full list and not only from
            // the selected rows.
            OppositeFinder.DoOpposites(ExternalTransgv, PersistentData.ExternalTransactionList.ToList<BaseTransAction>());
        }

        /// <summary>
        /// Clears the reversal flag on selected rows that have it. Unlike marking, it does no
        /// mapped or ignored check and no zero-sum check.
        /// </summary>
        void StopTilbageFoerActionEt(object sender, EventArgs e)
        {
            if (!PersistentData.ChosenAllowed()) return;

            foreach (var et in DevExpressHelper.GetSelectedRowsData<ExternalTransaction>(ExternalTransgv)
                    .Where(et => (et.IsTilbageFoert))) et.IsTilbageFoert = false;

            UpdateChosenExternalRecordDisplayed();
        }

        /// <summary>
        /// Builds the external grid's right-click menu. Each item's Tag is set to the originating
        /// view. Read-only users get no items at all, including the export items. Groups of items
        /// depend on user settings, license and the focused account's reconciliation type.
        /// </summary>
        void ExternalTransgv_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e?.Menu == null) return;
            if (SystemData.Instance.ActiveUser.IsReadonly) return;
            var item =
                new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.
                    MainForm_ExternalTransgv_PopupMenuShowing_Tilbageført_transaktion,
                    TilbageFoerActionEt)
                { BeginGroup = true, Shortcut = Shortcut.CtrlQ, Tag = sender };

            e.Menu.Items.Add(item);
            item =
                new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.
                    MainForm_ExternalTransgv_PopupMenuShowing_Fortryd_Tilbageført_transaktion,
                    StopTilbageFoerActionEt) { Shortcut = Shortcut.CtrlShiftQ, Tag = sender };

            e.Menu.Items.Add(item);

            item = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.Automarker_tilbageforsel,
                MarkTilbageFoerActionEt)
            { Shortcut = Shortcut.CtrlShiftA, Tag = sender };
            e.Menu.Items.Add(item);

            // The two ignore items appear only when the user is not barred from marking rows as
            // not to be reconciled.
            if (!SystemData.Instance.ActiveUser.DisableMarkAsDoNotReconsiliate)
            {
                item =
                    new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.
                        MainForm_ExternalTransgv_PopupMenuShowing_Skal_ikke_afstemmes, IgnoreActionEt)
                    { Shortcut = Shortcut.CtrlU, BeginGroup = true, Tag = sender };

                e.Menu.Items.Add(item);

                item =
                    new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.
                        MainForm_ExternalTransgv_PopupMenuShowing_Fortryd__skal_ikke_afstemmes,
                        StopIgnoreActionEt) { Shortcut = Shortcut.CtrlShiftU, Tag = sender };

                e.Menu.Items.Add(item);
            }

            // Stays false when no account row is focused. The re-posting items below are then
            // still shown but disabled.
            var isTaxAccount = false;

            if (DevExpressHelper.GetFocusedRowData(EAgv, out ExternalAccount account))
                isTaxAccount = account.ReconciliationType == ReconType.Tax;

            // Everything in this block, including the note item, is added only with a normal
            // license.
            if (PersistentData.HasNormalLicense())
            {
                var submenu = new DevExpress.Utils.Menu.DXSubMenuItem(Properties.Resources.
                    MainForm_ExternalTransgv_PopupMenuShowing_Omposter)
                { BeginGroup = true, Enabled = isTaxAccount };

                var submenuitem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.
                    MainForm_ExternalTransgv_PopupMenuShowing_post, AddKladdelinExtern)
                { Tag = sender, Enabled = isTaxAccount };

                submenu.Items.Add(submenuitem);

                submenuitem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.
                    MainForm_ExternalTransgv_PopupMenuShowing_trans, AddKladdelinTransAktionExtern)
                { Tag = sender, Enabled = isTaxAccount };

                submenu.Items.Add(submenuitem);

                submenuitem = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.
                    MainForm_ExternalTransgv_PopupMenuShowing_korsel, AddKladdelinKorselExtern)
                { Tag = sender, Enabled = isTaxAccount };

                submenu.Items.Add(submenuitem);

                e.Menu.Items.Add(submenu);

                item = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.
                    MainForm_ExternalTransgv_PopupMenuShowing_Omposter__ret_tekst, AddKladdelinTekstExtern)
                { Shortcut = Shortcut.CtrlShiftR, Tag = sender, Enabled = isTaxAccount };

                e.Menu.Items.Add(item);

                var item1 = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.Create_Diff_journalEntry,
                    AddKladdeLinDiff)
                { Tag = sender, Enabled = (decimal)checkRemaining.Tag != 0 && isTaxAccount };

                e.Menu.Items.Add(item1);

                // The remove-re-posting item depends on a per-user setting, not a system setting.
                if (SystemData.Instance.UserSettings.DankladdelinIEn)
                {
                    item = new DevExpress.Utils.Menu.DXMenuItem(
                        Properties.Resources.MainForm_ExternalTransgv_PopupMenuShowing_Fjern_Ompostering,
                        RemoveKladdelinExtern)
                    { Shortcut = Shortcut.CtrlShiftF, Tag = sender, Enabled = isTaxAccount };

                    e.Menu.Items.Add(item);
                }

                item = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.
                    MainForm_ExternalTransgv_PopupMenuShowing_Follow, FollowTrans)
                { BeginGroup = true, Shortcut = Shortcut.CtrlK, Tag = sender, Enabled = isTaxAccount };

                e.Menu.Items.Add(item);

                item = new DevExpress.Utils.Menu.DXMenuItem(
                    Properties.Resources.MainForm_ExternalTransgv_PopupMenuShowing_Find_modpost_forslag,
                    CalculateMatch)
                { BeginGroup = true, Shortcut = Shortcut.CtrlM, Tag = sender, Enabled = isTaxAccount };

                e.Menu.Items.Add(item);

                item = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.Find_next_modpost_forslag,
                    CalculateNextMatch)
                {
                    Shortcut = Shortcut.CtrlShiftM,
                    Tag = sender,
                    Enabled = isTaxAccount
                };

                e.Menu.Items.Add(item);

                // With AllowChangeAfstem, adds a submenu holding the edit item and a nested reset
                // submenu with three reset variants.
                if (SystemData.Instance.SystemSetting.AllowChangeAfstem)
                {
                    submenu = new DevExpress.Utils.Menu.DXSubMenuItem(Properties.Resources.ResetAfstemMulti)
                    { BeginGroup = true };

                    item = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.RedigerAfstem,
                        RedigerAfstemning)
                    { BeginGroup = true, Tag = sender };

                    submenu.Items.Add(item);

                    var resetSubmenu = new DevExpress.Utils.Menu.DXSubMenuItem(Properties.Resources.
                        ResetAfstemNulstil)
                    { BeginGroup = true };

                    submenu.Items.Add(resetSubmenu);


                    item = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.ResetAfstemNulstil,
                        ResetAfstemning)
                    { BeginGroup = true, Tag = sender };

                    resetSubmenu.Items.Add(item);


                    item = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.ResetAfstemFlag,
                        ResetAfstemningFlag)
                    { Tag = sender };

                    resetSubmenu.Items.Add(item);


                    item = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.ResetAfstemText,
                        ResetAfstemningText)
                    { Tag = sender };

                    resetSubmenu.Items.Add(item);

                    e.Menu.Items.Add(submenu);
                }

                item = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.
                    MainForm_BankTransgv_PopupMenuShowing_Posteringsnote, EditExternalNote)
                { BeginGroup = true, Shortcut = Shortcut.CtrlShiftN, Tag = sender };

                e.Menu.Items.Add(item);
            }
            // Both export items sit outside the license block, so every non-read-only user gets
            // them.
            item = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.
                MainForm_ExternalTransgv_PopupMenuShowing_Exporter_til_Excel, ExternalTransgv_ExcelExport)
            { BeginGroup = true, Shortcut = Shortcut.CtrlShiftE, Tag = sender };

            e.Menu.Items.Add(item);

            item = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.
                MainForm_ExternalTransgv_PopupMenuShowing_Exporter_til_Valg_Excel,
                ExternalTransgv_ExcelValgExport)
            { Shortcut = Shortcut.CtrlShiftO, Tag = sender };

            e.Menu.Items.Add(item);

            item = new DevExpress.Utils.Menu.DXMenuItem(Properties.Resources.
                MainForm_ExternalTransgv_PopupMenuShowing_Visextradata, ExternalTransgv_VisEkstradata)
            { BeginGroup = true, Tag = sender };

            e.Menu.Items.Add(item);

            // The delete item is offered only when the focused account exists and uses the Vsd
            // reconciliation type.
            if (account != null && account.ReconciliationType == ReconType.Vsd)
            {
                item = new DevExpress.Utils.Menu.DXMenuItem(
                    Properties.Resources.MainForm_BankTransgv_PopupMenuShowing_Slet_post_er_,
                    ExtTransgv_SletPoster)
                { BeginGroup = true, Shortcut = Shortcut.ShiftDel, Tag = sender };

                e.Menu.Items.Add(item);
            }
        }

        /// <summary>
        /// Exports the external grid to Excel. With selected true only the selected rows are
        /// exported, otherwise the whole view. The header carries the account title label and the
        /// current date and time, both passed through MakeRtfText. No cell customization callback
        /// is passed, unlike the bank export.
        /// </summary>
        void ExternalTransgvToExcel(bool selected)
        {
            var result = DevExpressHelper.ExportViewToExcel(ExternalTransgv, selected,
                PersistentData.MakeRtfText(accounttitlelbl.Text),
                PersistentData.MakeRtfText(DateTime.Now.ToShortDateString() + " " +
                                           DateTime.Now.ToShortTimeString()));
        }

        void ExternalTransgv_ExcelValgExport(object sender, EventArgs e)
        {
            ExternalTransgvToExcel(true);
        }

        void ExternalTransgv_ExcelExport(object sender, EventArgs e)
        {
            ExternalTransgvToExcel(false);
        }
        #endregion

        /// <summary>
        /// Toggles RowAutoHeight so rows grow to show all of their content. A second call restores
        /// the previous state.
        /// </summary>
        void BankTransgv_VisEkstradata(object sender, EventArgs e)
        {
            BankTransgv.OptionsView.RowAutoHeight = !BankTransgv.OptionsView.RowAutoHeight;
        }

        void ExternalTransgv_VisEkstradata(object sender, EventArgs e)
        {
            ExternalTransgv.OptionsView.RowAutoHeight = !ExternalTransgv.OptionsView.RowAutoHeight;
        }

        /// <summary>
        /// Exports the complete period, not just the rows currently bound to the grid.
        /// </summary>
        void BankTransgv_ExcelAllExport(object sender, EventArgs e)
        {
            BankTransgvAllToExcel();
        }

        void BankTransgv_ExcelValgExport(object sender, EventArgs e)
        {
            BankTransgvToExcel(true);
        }

        void BankTransgv_ExcelExport(object sender, EventArgs e)
        {
            BankTransgvToExcel(false);
        }
        private void AddBankPrintTrans(BankTransactionList list, BankTransaction bankTrans)
        {
            list.Add(bankTrans);
        }
        /// <summary>
        /// Adds a synthetic opening row dated the day before the reconciliation start. For a period
        /// starting on day 1 of a month, it falls on the last day of the previous month. It carries
        /// the primo label text and HiddenSort -1.
        /// </summary>
        private void PrimoTrans(BankTransactionList list)
        {
            // Fixed negative id, distinct from the closing row's id.
            var bankTrans = new BankTransaction
            {
                TransactionId = -42,
                Text = primotextbanklbl.Text,
                Date = PersistentData.AfstemFromDate.AddDays(-1),
                HiddenSort = -1
            };
            AddBankPrintTrans(list, bankTrans);
        }

        /// <summary>
        /// Adds a synthetic closing row dated the day after the reconciliation end, with the ultimo
        /// label text and HiddenSort 1. Because both synthetic dates lie outside the period, a
        /// date-ascending sort puts the opening row first and the closing row last.
        /// </summary>
        private void UltimoTrans(BankTransactionList list)
        {
            var bankTrans = new BankTransaction
            {
                TransactionId = -43,
                Text = Ultimotxtbanklbl.Text,
                Date = PersistentData.AfstemToDate.AddDays(1),
                HiddenSort = 1
            };
            AddBankPrintTrans(list, bankTrans);
        }

        /// <summary>
        /// With true, saves the bank grid's current layout into a new stream in
        /// PersistentData.OldLayout and then sorts by Date ascending. With false, restores that
        /// saved layout. A true call must come before the matching false call, because false reuses
        /// the stream the true call created.
        /// </summary>
        private void ChangeSorting(bool sort)
        {
            if (sort)
            {
                PersistentData.OldLayout = new MemoryStream();
                BankTransgv.SaveLayoutToStream(PersistentData.OldLayout);
                DevExpressHelper.SortGridView(BankTransgv, "Date", DevExpress.Data.ColumnSortOrder.Ascending);
            }
            else
            {
                // Saving leaves the stream positioned at its end, so it is rewound before reading
                // the layout back.
                PersistentData.OldLayout.Seek(0, SeekOrigin.Begin);
                BankTransgv.RestoreLayoutFromStream(PersistentData.OldLayout);
            }

        }
        /// <summary>
        /// Binds the bank grid to a newly built list for the selected date range rather than the
        /// persistent list. The list gets linked-account toggling plus opening and closing rows.
        /// The layout is saved and the date sort applied only after rebinding.
        /// </summary>
        private void LoadFullData()
        {
            var list = PersistentData.CreateBankTransactionList(GetSelectedFromDate(), GetSelectedToDate(), SystemData.Instance.SystemSetting.HandleDoubleTransactions);
            // A missing linked account id becomes 0 through GetValueOrDefault.
            list.ToggleTransactions(PersistentData.AfstemChosenAccount.LinkedAccountId.GetValueOrDefault(), true, true, true, GetSelectedFromDate(), GetSelectedToDate());
            PrimoTrans(list);
            UltimoTrans(list);

            BankTransgc.DataSource = list;
            BankTransgv.RefreshData();
            ChangeSorting(true);
        }
        /// <summary>
        /// Undoes LoadFullData: rebinds the persistent list, refreshes, and restores the layout
        /// saved before the date sort.
        /// </summary>
        private void UnLoadFullData()
        {
            BankTransgc.DataSource = PersistentData.BankTransactionList;
            BankTransgv.RefreshData();
            ChangeSorting(false);
        }
        /// <summary>
        /// The finally block returns the grid to the persistent list and the original layout even
        /// if the export throws.
        /// </summary>
        void BankTransgvAllToExcel()
        {
            LoadFullData();

            try
            {
                var result = DevExpressHelper.ExportViewToExcel(BankTransgv, false,
                    PersistentData.MakeRtfText(accounttitlelbl.Text),
                    PersistentData.MakeRtfText(DateTime.Now.ToShortDateString() + " " +
                                               DateTime.Now.ToShortTimeString()));
            }
            finally
            {
                UnLoadFullData();
            }
        }

        /// <summary>
        /// Sets the background colour on either a grid appearance or an Excel formatting object.
        /// Any other object type is left unchanged.
        /// </summary>
        private void DrawPrintCellColor(object appearanceObject, Color color)
        {
            if (appearanceObject is DevExpress.Utils.AppearanceObject appearance)
            {
                appearance.BackColor = color;

            }
            else if (appearanceObject is DevExpress.Export.XlFormattingObject xlFormattingObject)
            {
                xlFormattingObject.BackColor = color;

            }
        }
        /// <summary>
        /// Export cell callback that colours the cell through ColorizeCell by row handle. Handled
        /// is set to true so the exporter applies the changed formatting.
        /// </summary>
        private void opt_CustomizeCell(CustomizeCellEventArgs e)
        {
            ColorizeCell(e.RowHandle, e.Formatting);
            e.Handled = true;
        }
        /// <summary>
        /// Same export as for the external grid, but with the cell callback, so exported bank cells
        /// carry the grid's colouring.
        /// </summary>
        void BankTransgvToExcel(bool selected)
        {
            var result = DevExpressHelper.ExportViewToExcel(BankTransgv, selected,
                PersistentData.MakeRtfText(accounttitlelbl.Text),
                PersistentData.MakeRtfText(DateTime.Now.ToShortDateString() + " " +
                                           DateTime.Now.ToShortTimeString()), opt_CustomizeCell);
        }

        /// <summary>
        /// Loads the duplicate rows of the selected bank account for the reconciliation period into
        /// the persistent list and recomputes their double levels. It then refreshes without
        /// fetching, so the loaded rows are not replaced by a fresh load.
        /// </summary>
        void BankTransgv_VisDubletPoster(object sender, EventArgs e)
        {
            if (!PersistentData.AccountAndTransactionsSelected) return;
            BankAccount bankAccount = GetSelectedEAgvBankAccount();
            if (bankAccount != null)
            {
                PersistentData.BankTransactionList.LoadDubletPoster(bankAccount, PersistentData.AfstemFromDate, PersistentData.AfstemToDate);
                DoublesHandler.CalculateDoubleLevel(PersistentData.BankTransactionList);
                // Do not fetch data when switching visibility of dubletter
                UpdateData(new UpdateBehavior { FetchData = false });
            }
        }

        /// <summary>
        /// Runs only when an account and transactions are selected and the focused row yields a
        /// bank account.
        /// </summary>
        void BankTransgv_FjernDubletPoster(object sender, EventArgs e)
        {
            // Ingen udpegede rækker. Vi har kun konto og dato. fjerner alle dubletter på kontoen.
            if (!PersistentData.AccountAndTransactionsSelected) return;
            var bankAccount = GetSelectedEAgvBankAccount();
            if (bankAccount != null) DoDubletCleanup();
        }
        void BankTransgvTranslate()
        {
            // Ingen udpegede rækker. udfører ingenting.
            if (!PersistentData.AccountAndTransactionsSelected) return;
            var rows = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv);
            TranslateText(rows);
        }

        /// <summary>
        /// Returns early when the translator has no entries or no rows are given, and asks for
        /// confirmation before changing anything. Each row's text is replaced by its translation.
        /// Only rows whose text actually changed are tainted. All bank transactions are then saved
        /// through UpdateBankTransactions.
        /// </summary>
        void TranslateText(List<BankTransaction> rows)
        {
            if( Translator.Instance.Count <= 0) return;
            if( rows.Count <= 0) return;

            if (KonvUiToolbox.Dialogs.QuestionBox(Properties.Resources.MainForm_TranslateText_Transaction, Properties.Resources.MainForm_TranslateText, MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.OK) return;

            foreach (var row in rows)
            {
                var old = row.Text;
                row.Text = Translator.Instance.Translate(row.Text);
                if (!old.Equals(row.Text)) row.Taint();
            }
            PersistentData.BankTransactionList.UpdateBankTransactions(SystemData.Instance.ActiveUser, true);
        }

        private void BankTransgv_Translate(object sender, EventArgs e)
        {
            BankTransgvTranslate();
        }
        void BankTransgv_DubletPosterFjern(object sender, EventArgs e)
        {
            BankTransgvDubletPoster(Properties.Resources.MainForm_BankTransgv_DubletPosterFjern_Onsker_du_at_fjerne_markering_dublet_post_er____, false);
        }
        void BankTransgv_DubletPoster(object sender, EventArgs e)
        {
            BankTransgvDubletPoster(Properties.Resources.MainForm_BankTransgv_DubletPoster_Onsker_du_at_markere_som_dublet_post_er____, true);
        }

        DuplicateWorkerData GetDuplicateWorkerData(BankTransactionList bankTransactionList)
        {
            return new DuplicateWorkerData
            {
                BankTransactions = bankTransactionList,
                FromDate = PersistentData.AfstemFromDate,
                ToDate = PersistentData.AfstemToDate,
                Account = PersistentData.AfstemChosenAccount
            };
        }
        /// <summary>
        /// Chooses rows by the sign of BankAccountId: marking takes positive ids, unmarking takes
        /// negative ids, and an id of 0 is never taken. Example: marking with ids 5 and -5 selected
        /// adds only 5.
        /// </summary>
        static void ShouldAdd(bool marker, BankTransaction bankRow, List<BankTransaction> rows)
        {
            if (marker && bankRow.BankAccountId > 0) rows.Add(bankRow);
            if (!marker && bankRow.BankAccountId < 0) rows.Add(bankRow);
        }

        /// <summary>
        /// Returns silently when no selected row qualifies for the requested direction. Shows an
        /// error and stops when any qualifying row is mapped.
        /// </summary>
        void BankTransgvDubletPoster(string sp, bool marker)
        {
            // Ingen udpegede rækker. udfører ingenting.
            if (!PersistentData.AccountAndTransactionsSelected) return;
            var rows = new List<BankTransaction>();
            var bankRows = DevExpressHelper.GetSelectedRowsData<BankTransaction>(BankTransgv);
            foreach (var bankRow in bankRows)
            {
                ShouldAdd(marker, bankRow, rows);
            }
            if (!rows.Any())  return;

            if (rows.Exists(et => et.IsMapped))
            {
                PersistentData.ShowError(Properties.Resources.
                    MainForm_BankTransgvDubletPoster_Afstemte_poster_kan_ikke_fjernes__fjern_afstemning_først);
                return;
            }
            DoublesComment(sp, marker, rows);
        }
        /// <summary>
        /// Has two paths. When marking with CommentDoubles enabled, an approval dialog collects a
        /// comment that becomes the mark text. Otherwise a question box asks for OK, and the user's
        /// initials are used as the mark text. Both paths then save, start background duplicate
        /// work and do a full refresh.
        /// </summary>
        void DoublesComment(string sp, bool marker, List<BankTransaction> rows)
        {
            if (marker && SystemData.Instance.SystemSetting.CommentDoubles)
            {
                var godkendDLG = new GodkendDlg(SystemData.Instance.ActiveUser.UserInit, DateTime.Now, "", "",
                        true, 5, false, false){ Text = Properties.Resources.MainForm_BankTransgvDubletPoster_Markering_af_dubletter___};
                // Cancelling the dialog leaves all rows untouched.
                if (godkendDLG.ShowDialog() != DialogResult.OK) return;
                foreach (var item in rows)
                    item.MarkDubletTransactions(true, godkendDLG.Kommentar);

                // Saves before the background duplicate work starts and before the refresh.
                PersistentData.BankTransactionList.UpdateBankTransactions(SystemData.Instance.ActiveUser, true);

                // Determine duplicates across accounts and update
                PersistentData.BackGroundWorkerHandler.RunDuplicateWork(GetDuplicateWorkerData(PersistentData.BankTransactionList));
                // Uses the default update behaviour, unlike the view-duplicates action, which
                // disables fetching. The return keeps the question-box path from running as well.
                UpdateData(new UpdateBehavior());
                return;
            }
            var result = KonvUiToolbox.Dialogs.QuestionBox(sp, Properties.Resources.
                MainForm_BankTransgvDubletPoster_Dublet_poster___, MessageBoxButtons.OKCancel,
                 MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            // Anything but OK leaves the rows unmarked and unsaved.
            if (result != DialogResult.OK) return;

            foreach (var item in rows)
                item.MarkDubletTransactions(marker, SystemData.Instance.ActiveUser.UserInit);

            PersistentData.BankTransactionList.UpdateBankTransactions(SystemData.Instance.ActiveUser, true);

            // Determine duplicates across accounts and update
            PersistentData.BackGroundWorkerHandler.RunDuplicateWork(GetDuplicateWorkerData(PersistentData.BankTransactionList));
            UpdateData(new UpdateBehavior());
        }

        /// <summary>
        /// Runs when the account alarm worker finishes. It copies the visible bank accounts into
        /// whichever account lists exist and redraws the grid. Any exception is caught and dropped,
        /// so nothing is reported from here.
        /// </summary>
        private void AccountAlarmWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (PersistentData.ExternalAfstemAccountList != null) 
                    PersistentData.ExternalAfstemAccountList.BankKonti = PersistentData.VisibleBankAccountList;
                if (PersistentData.ReportExternalAccountList != null) 
                    PersistentData.ReportExternalAccountList.BankKonti = PersistentData.VisibleBankAccountList;
                UpdateDataGridFromThread();
            }
            catch 
            {}
        }
        /// <summary>
        /// Redraws the grid after the report date worker finishes. Exceptions are caught and
        /// dropped in the same way.
        /// </summary>
        private void ReportDateWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                UpdateDataGridFromThread();
            }
            catch
            {}
        }
    }
}
