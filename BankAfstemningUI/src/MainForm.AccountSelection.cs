/*
 * Handles account selection and navigation in the main form's reconciliation view. Focus or
 * selection changes on the external-account grid EAgv restart accountselecttimer, and its tick
 * runs DoAutoSelect, which reloads data, contact info, the detail panel and the booking-group
 * state, then updates an open quick-search dialog. PersistentData.InAutoSelectMode is set while
 * DoAutoSelect runs, so row changes it causes do not restart the timer. The form's three detail
 * panels, the quick-search dialog and the support popup are created on demand and held in
 * PersistentData. Tooltip handlers for the account, bank-transaction and external-transaction
 * grids build hints for particular columns, and ribbon handlers switch pages, move between
 * accounts and trigger refreshes.
 */
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using KonvToolbox;
using BankAfstemningUI.UiHelper;
using Microsoft.Toolkit.Uwp.Notifications;
using Timer = System.Windows.Forms.Timer;
using BankFileParser.Extensions;
using BankFileParser.Enums;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Utility;
using DevExpress.XtraGrid.Views.Grid;
using BankAfstemningUI.Components;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid.Views.Base;
using ModuleCallerToolbox;
using KonvBririZaToolbox;
using BankAfstemningUI.Properties;

namespace BankAfstemningUI
{
    /// <summary>
    /// MainForm
    /// </summary>
    public partial class MainForm : RibbonForm
    {

        /// <summary>
        /// Returns the detail panel for the given grid, made visible, with the other two hidden;
        /// returns null when gridView is none of the three known grids. Creation is gated on
        /// KontoInfoUc alone, so the two reconciliation panels are built and added only on that
        /// first call.
        /// </summary>
        private KontoInfoUc GetAccountsDetailsPanel(GridView gridView)
        {
            KontoInfoUc detailpanel = null;
            if(PersistentData.KontoInfoUc == null)
            {
                // detailpnl is emptied before the three panels are added, so it holds just these;
                // all are docked Fill and stacked, and visibility picks the one that shows.
                detailpnl.Controls.Clear();
                PersistentData.KontoInfoUc = 
                    new KontoInfoUc(Properties.Resources.kontidefaultlayout)
                    {
                             Dock = DockStyle.Fill
                    };
                if (PersistentData.KontoInfoEaUc == null)
                {
                    PersistentData.KontoInfoEaUc = new KontoInfoUc(Properties.Resources.afstemningdefaultlayout)
                    {
                        Dock = DockStyle.Fill
                    };
                }
                if (PersistentData.KontoInfoEa1Uc == null)
                {
                    PersistentData.KontoInfoEa1Uc = new KontoInfoUc(Properties.Resources.afstemningdefaultlayout)
                    {
                        Dock = DockStyle.Fill
                    };
                }
                detailpnl.Controls.Add(PersistentData.KontoInfoUc);
                detailpnl.Controls.Add(PersistentData.KontoInfoEaUc);
                detailpnl.Controls.Add(PersistentData.KontoInfoEa1Uc);
            }

            // Every panel is hidden on each call before one is chosen. The checks below are
            // separate ifs rather than else-ifs, so if more than one matched, the last match would
            // win.
            PersistentData.KontoInfoUc.Visible = false;
            PersistentData.KontoInfoEaUc.Visible = false;
            PersistentData.KontoInfoEa1Uc.Visible = false;
            if(gridView == PersistentData.AccountsPage.GridView)
            {
                detailpanel = PersistentData.KontoInfoUc;
            }
            if (gridView == this.EAgv)
            {
                detailpanel = PersistentData.KontoInfoEaUc;
            }
            if (gridView == PersistentData.ReportPage.GridView)
            {
                detailpanel = PersistentData.KontoInfoEa1Uc;
            }
            if (detailpanel != null)
            {
                detailpanel.Visible = true;
            }
            return detailpanel;
        }

        private void ShowAccountsDetails(GridView gridView)
        {
            // Nothing is shown while the details dock is auto-hidden, or while the grid has no
            // data source or data controller.
            if (detailsdpnl.Visibility == DockVisibility.AutoHide)
                return ;
            if(gridView.GridControl.DataSource == null)
            {
                return;
            }
            if (gridView.DataController == null)
            {
                return;
            }

            // CurrentListSourceIndex is the position in the underlying data source, not the
            // visible row handle, so the panel finds the record even when the grid is sorted or
            // filtered.
            GetAccountsDetailsPanel(gridView).ShowCurrentRecord(gridView.GridControl.DataSource, gridView.GridControl.Name , gridView.DataController.CurrentListSourceIndex);
        }

        /// <summary>
        /// Toggles focus between the two transaction grids: if the external grid control is not the
        /// active control, focus goes to it, otherwise focus goes to the bank grid.
        /// </summary>
        private void barButtonItem27_ItemClick(object sender, ItemClickEventArgs e)
        {
            if(ActiveControl != ExternalTransgc)
            {
                ExternalTransgv.Focus();
            }
            else
            {
                BankTransgv.Focus();
            }
        }

        private void PriorKonto()
        {
            // On the reconciliation tab the account grid moves up one row; on the report tab the
            // move is left to the report page.
            if (pagestc.SelectedTabPage == afstemtp)
            {
                // A handle of 0 or below (the first row, or no data row focused) stops the move;
                // for example a focused handle of 3 becomes 2.
                if(EAgv.FocusedRowHandle <= 0)
                {
                    return;
                }

                int f = EAgv.FocusedRowHandle - 1;

                DevExpressHelper.ActualShowGridRow(EAgv, f);
            }
            else if (pagestc.SelectedTabPage == afstemraptp)
            {
                PersistentData.ReportPage.PriorKonto();
            }
        }

        /// <summary>
        /// Next konto
        /// </summary>
        private void NextKonto()
        {
            if (pagestc.SelectedTabPage == afstemtp)
            {
                // Moves down only while not on the last row: with RowCount 5, handle 3 becomes 4,
                // and handle 4 stays put.
                if (EAgv.FocusedRowHandle < EAgv.RowCount - 1)
                {
                    var f = EAgv.FocusedRowHandle + 1;
                    DevExpressHelper.ActualShowGridRow(EAgv, f);
                }
            }
            else if (pagestc.SelectedTabPage == afstemraptp)
            {
                // The same last-row bound is checked on the report page grid before it is told to
                // advance.
                if (PersistentData.ReportPage.GridView.FocusedRowHandle < PersistentData.ReportPage.GridView.RowCount - 1)
                {
                    PersistentData.ReportPage.NextKonto();
                }
            }
        }

        private void barButtonItem28_ItemClick(object sender, ItemClickEventArgs e)
        {
            PriorKonto();
        }

        private void barButtonItem29_ItemClick(object sender, ItemClickEventArgs e)
        {
            NextKonto();
        }

        private void toolTipController1_GetActiveObjectInfo(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // The bank-grid check is a separate if, outside the else-if chain that follows;
            // because the controls are distinct, at most one handler runs.
            if (e.SelectedControl == BankTransgc)
            {
                GetBankTransactionTooltip(e);
            }

            if (e.SelectedControl == ExternalTransgc)
            {
                GetExternalTransactionTooltip(e);
            }
            else if(e.SelectedControl == EAgc)
            {
                GetAccountToolTip(e);
            }
        }

        private void GetAccountToolTip(ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Leaves an already filled e.Info alone. The whole body runs inside a try with an
            // empty catch, so any exception while building the hint just means no tooltip.
            if (e.Info != null || e.SelectedControl != EAgc)
                return;
            try
            {
                GridView gridView = (GridView)EAgc.FocusedView;

                GridHitInfo r = gridView.CalcHitInfo(e.ControlMousePosition);

                // Only a data cell with a column gets a hint; row handle -1 is excluded.
                if (!r.InRowCell ||
                    r.RowHandle == -1 ||
                    r.Column == null)
                    return;

                // A hint appears only with a normal license, only over the DrawOnIt column, and
                // only for a manual account that has a linked bank account.
                if (!PersistentData.HasNormalLicense())
                    return;

                if (!r.Column.Name.Equals("DrawOnIt"))
                    return;

                ExternalAccount formula;

                if (!DevExpressHelper.GetRowData(gridView, r.RowHandle, out formula))
                {
                    return;
                }

                if (!formula.IsManual)
                    return;

                var b = PersistentData.ExternalAccountToLinkedBankAccount(formula);
                if (b == null)
                    return;

                // Footer text is the row handle, " - " and the column's string form.
                string footerText = r.RowHandle + " - " + r.Column;

                // tipText starts as the string value of the bank import type. For the
                // manual-account import type with an AccountImport, the company number and Art are
                // appended in parentheses, such as "<type> (12-3)"; for other types the text is
                // wrapped in a resource format string.
                var isManual = b.ImportType == (int)FileBankType.ManualAccount;
                string tipText = FileStringEnum.GetStringValue((FileBankType)b.ImportType);

                if (isManual)
                {
                    if (b.AccountImport != null)
                    {
                        tipText = string.Format("{0} ({1}-{2})", tipText, b.AccountImport.FinselskabNr, b.AccountImport.Art);
                    }
                }
                else
                {
                    tipText = string.Format(Resources.MainForm_GetAccountToolTip_Manuel_konto___0__, tipText);
                }
                e.Info = new ToolTipControlInfo(footerText, tipText);
            }
            catch
            {

            }
            
        }

        private void GetExternalTransactionTooltip(ToolTipControllerGetActiveObjectInfoEventArgs e)
        {

            // Hints are given only on the AttachedFiles column of a row that has linked
            // transaction ids.
            if (e.Info != null || e.SelectedControl != ExternalTransgc) return;


            var r = ((GridView)ExternalTransgc.FocusedView).CalcHitInfo(e.ControlMousePosition);

            if (!r.InRowCell ||
                r.RowHandle == -1 ||
                r.Column == null)
                return;

            if (r.Column.Name.Equals("AttachedFiles"))
            {
                ExternalTransaction formula;

                if (!DevExpressHelper.GetRowData(ExternalTransgv, r.RowHandle, out formula) || formula.LinkedTransactionIds.Any() == false) return;

                // Keeps the loaded bank transactions whose TransactionId appears in the external
                // row's linked ids.
                var l = PersistentData.BankTransactionList.Where(bt => bt.TransactionId == formula.LinkedTransactionIds.Find(i => i == bt.TransactionId)).ToList();

                // The out-of-period text shows when none of the linked bank transactions is in the
                // loaded list, or when any of them is dated before the selected from-date or after
                // the selected to-date.
                if (l.Count <= 0 || l.Exists(c => c.Date < GetSelectedFromDate() || c.Date > GetSelectedToDate()))
                {
                    string footerText = r.RowHandle + " - " + r.Column;
                    string tipText = Resources.TransactionsOutOfPeriod;

                    e.Info = new ToolTipControlInfo(footerText, tipText);
                }
            }
        }

        private void GetBankTransactionTooltip(ToolTipControllerGetActiveObjectInfoEventArgs e)
        {
            // Several checks below can set e.Info in turn; each later assignment replaces the
            // earlier one, so the final hint follows the order of the checks.
            if (e.Info != null || e.SelectedControl != BankTransgc) return;


            var r = ((BankTransgc.FocusedView) as GridView).CalcHitInfo(e.ControlMousePosition);

            if (!r.InRowCell ||
                r.RowHandle == -1 ||
                r.Column == null)
                return;

            if (r.Column.Name.Equals("AttachedFiles"))
            {
                BankTransaction formula;

                if (DevExpressHelper.GetRowData<BankTransaction>(BankTransgv, r.RowHandle, out formula))
                {
                    // Only unbooked rows (KladdeLinId 0 or below) without attached files get the
                    // auto-rule or marking hint.
                    if (formula.KladdeLinId <= 0)
                    {
                        if (formula.AttachedFiles == null || !formula.AttachedFiles.Any())
                        {
                            // A matching auto-rule shows its name first; if the row is also
                            // marked, the marker, date in the current UI culture and comment
                            // replace that hint.
                            var rule = HasAutoregel(formula);
                            if (rule != null)
                            {
                                string footerText1 = r.RowHandle + " - " + r.Column;
                                e.Info = new ToolTipControlInfo(footerText1, rule.Navn.Value);
                            }
                            if (formula.MarkedDate != null)
                            {
                                string footerText = r.RowHandle + " - " + r.Column;

                                e.Info = new ToolTipControlInfo(footerText, formula.MarkedBy + " - " + formula.MarkedDate?.ToString(CultureInfo.CurrentUICulture) + " " + Environment.NewLine + " " + (formula.Markedcomment));
                            }
                        }
                    }
                }

                if (r.Column.Name.Equals("AttachedFiles"))
                {
                    BankTransaction selectedAttachment;

                    if (DevExpressHelper.GetRowData<BankTransaction>(BankTransgv, r.RowHandle, out selectedAttachment))
                    {
                        // Linked external transactions are checked the same way as in the
                        // external-grid handler; if none is loaded or any lies outside the
                        // selected period, the out-of-period text replaces any earlier hint.
                        if (selectedAttachment.LinkedTransactionIds.Any())
                        {
                            var l = PersistentData.ExternalTransactionList.Where(bt => bt.TransactionId == selectedAttachment.LinkedTransactionIds.Find(i => i == bt.TransactionId)).ToList();

                            if (l.Count <= 0 || l.Exists(c => c.Date < GetSelectedFromDate() || c.Date > GetSelectedToDate()))
                            {
                                string footerText = r.RowHandle + " - " + r.Column;
                                string tipText = Resources.TransactionsOutOfPeriod;

                                e.Info = new ToolTipControlInfo(footerText, tipText);
                            }
                        }
                    }
                }
            }


            // The Amount column name goes through ColumnHelper.MakeColName so it matches the
            // grid's generated column name.
            if (r.Column.Name.Equals(Utility.ColumnHelper.MakeColName("Amount")))
            {
                BankTransaction formula;

                if (!DevExpressHelper.GetRowData(BankTransgv, r.RowHandle, out formula))
                {
                    return;

                }


                // Rows at DubletLevel.None get no hint; any other level shows its display text.
                var isDoublet = IsDoublet(formula);
                if (isDoublet == DubletLevel.None)
                {
                    return;
                }

                string footerText = r.RowHandle + " - " + r.Column;
                // The raw enum string is the fallback; the localized lookup under
                // "EnumDisplayNames_" plus that string replaces it, and if the lookup throws, the
                // fallback stays.
                var tipText = StringEnum.GetStringValue(isDoublet);

                try
                {
                    tipText = Resources.ResourceManager.GetString("EnumDisplayNames_" + StringEnum.GetStringValue(isDoublet));
                }
                catch
                {

                }

                e.Info = new ToolTipControlInfo(footerText, tipText);
            }
        }

        private void DoAutoSelect()
        {
            // InAutoSelectMode stays true for the whole run and is cleared in finally even on
            // exceptions, so the grid's row-change handlers ignore focus changes caused here.
            PersistentData.InAutoSelectMode = true;
            try
            {


                ExternalAccount formula;

                // With no focused account row, the shown data is cleared and nothing else runs.
                if (DevExpressHelper.GetFocusedRowData<ExternalAccount>(EAgv, out formula) == false)
                {
                    ClearData();
                    return;
                }

                // Data is reloaded only when the user's AutoSelectAccount setting is on and the
                // focused account differs from the one already chosen.
                if (SystemData.Instance.UserSettings.AutoSelectAccount &&
                    formula != PersistentData.AfstemChosenAccount)
                {
                    UpdateData(new UpdateBehavior());
                }

                // Contact info and details are loaded only for panels that are not auto-hidden.
                if (kontaktinfopnl.Visibility != DockVisibility.AutoHide)
                    LoadContactInfo(formula.FinSelskabNr, formula.Art);

                ShowAccountsDetails(EAgv);

                HandleBankAccountType();
            }
            finally
            {
                PersistentData.InAutoSelectMode = false;
            }
        }

        private void HandleBankAccountType()
        {
            // The booking ribbon group is enabled for a null row or an Import reconciliation type.
            // Otherwise the external group caption names the file bank type the account was
            // imported from.
            if (DevExpressHelper.GetFocusedRowData(EAgv, out ExternalAccount formula))
            {
                if (formula == null)
                {
                    bogforrpg.Enabled = true;
                }
                else bogforrpg.Enabled = formula.ReconciliationType == ReconType.Import;

                if (bogforrpg.Enabled)
                    externalgc.Text = Resources.MainForm_HandleBankAccountType_bookkepttransactions;
                else
                {
                    externalgc.Text = string.Format(Resources.MainForm_HandleBankAccountType_Importeret_fra__0_, StringEnum.GetStringValue(formula?.ReconciliationFileBankType));
                }
            }
        }

        private void accountselecttimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first, so each restart gives a single tick.
            accountselecttimer.Stop();
            // A multi-row selection skips auto-select, so a range selection does not load one
            // account.
            if (EAgv.GetSelectedRows().Length > 1)
            {
                return;
            }
            DoAutoSelect();
            // After auto-select, an open quick-search dialog has its title and account switched to
            // the newly focused account.
            if (DevExpressHelper.GetFocusedRowData<ExternalAccount>(EAgv, out ExternalAccount formula))
            {
                if (PersistentData.QuickSearch != null)
                {
                    PersistentData.UserDialog.SetTitle(formula);
                    PersistentData.QuickSearch.SetAccount(formula);
                }
            }
        }

        private void EAgv_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            // Row changes made during auto-select are ignored. Other changes restart the timer, so
            // a quick run of arrow presses ends in one tick and one load.
            if (PersistentData.InAutoSelectMode)
            {
                return;
            }
            accountselecttimer.Restart();
        }

        private void EAgv_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (PersistentData.InAutoSelectMode)
            {
                return;
            }
            accountselecttimer.Restart();
        }

        private void ShowSearchDialog()
        {
            // Without a focused account there is nothing to search, so no dialog opens.
            if (DevExpressHelper.GetFocusedRowData<ExternalAccount>(EAgv, out ExternalAccount formula) == false)
            {
                return;
            }




            // The dialog and its QuickSearchUc are built once and reused until the dialog closes.
            // The dialog size is the search control's size plus the dialog margins, and it stays
            // on top of other windows.
            if (PersistentData.UserDialog == null)
            {
                PersistentData.UserDialog = new UcDialog { Prefix = "QuickSearch" };
                PersistentData.UserDialog.SetTitle(formula);
                PersistentData.UserDialog.FormClosing += _dlg_FormClosing;

                PersistentData.QuickSearch = new QuickSearchUc(formula, PersistentData.AfstemFromDate, PersistentData.AfstemToDate);
                PersistentData.UserDialog.Height = PersistentData.QuickSearch.Height + PersistentData.UserDialog.HeightMargin;
                PersistentData.UserDialog.Width = PersistentData.QuickSearch.Width + PersistentData.UserDialog.WidthMargin;
                PersistentData.QuickSearch.Dock = DockStyle.Fill;
                PersistentData.QuickSearch.OnFind += OnFind;
                PersistentData.UserDialog.Controls.Add(PersistentData.QuickSearch);
                PersistentData.QuickSearch.BringToFront();
                PersistentData.UserDialog.TopMost = true;
            }

            // The search limit is copied from user settings on every show, so a changed setting
            // applies to an already open dialog.
            PersistentData.QuickSearch.MaxAntalSearch = SystemData.Instance.UserSettings.MaxAntalSearch;

            PersistentData.UserDialog.Show();
            PersistentData.QuickSearch.Focus();
            PersistentData.QuickSearch.FocusFirstControl();


        }

        private void barButtonItem30_ItemClick(object sender, ItemClickEventArgs e)
        {

            // The click is ignored when the item has no visible links.
            if (e.Item.GetVisibleLinks().Count <= 0)
                return;

            ShowSearchDialog();
        }

        private void _dlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Settings are saved and both references are cleared, so the next ShowSearchDialog
            // builds a new dialog and search control.
            PersistentData.QuickSearch.SaveSettings();
            PersistentData.UserDialog = null;
            PersistentData.QuickSearch = null;
        }


        private void OnFind(object sender, QuickSearchResult e)
        {

            // A result whose Placering starts with the bank resource text opens a bank posting,
            // anything else a finance posting. An id of 0 or below opens nothing.
            if (e.Placering.StartsWith(Resources.MainForm_OnFind_Bank) == true)
            {
                if (e.TransactionId > 0)
                {
                    DisplayBankPost(e.TransactionId, false);
                }
            }
            else
            {
                if (e.TransactionId > 0)
                {
                    DisplayFinanspost(e.TransactionId, false);
                }
            }
        }

        private void EAgv_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter reloads data for the focused account whether or not AutoSelectAccount is on.
            if (e.KeyCode == Keys.Enter)
            {
                UpdateData(new UpdateBehavior());
            }
        }

        private void groupControl1_Resize(object sender, EventArgs e)
        {
            // The title label starts at 10 px in vertical layout, and otherwise right of the
            // account grid and splitter. Its width leaves room for checkRemaining plus 20 px, so a
            // panel 800 wide with left 10 and a 100 px checkbox gives 670.
            if (SystemData.Instance.UserSettings.VerticalLayout)
            {
                accounttitlelbl.Left = 10;
                accounttitlelbl.Width = accountcontrolpnl.Width - accounttitlelbl.Left - checkRemaining.Width - 20;
            }
            else
            {
                accounttitlelbl.Left = afstemaccountgc.Width + afstemaccountsc.Width;
                accounttitlelbl.Width = accountcontrolpnl.Width - accounttitlelbl.Left - checkRemaining.Width - 20;
            }
        }


        private void Kontifane_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The accounts page opens only for users whose IsAccount flag is set.
            if (!SystemData.Instance.ActiveUser.IsAccount)
            {
                return;
            }
            ShowPage(PersistentData.Pages.Accounts);
        }

        private void Afstemfane_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowPage(PersistentData.Pages.ReConciliate);
        }

        private void rapportfane_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowPage(PersistentData.Pages.Report);
        }

        private void TabButtonUc5_Click(object sender, ItemClickEventArgs e)
        {
            ShowPage(PersistentData.Pages.Settings);
        }

        private void barButtonItem8_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowPage(PersistentData.Pages.UserSettings);

        }

        private void barButtonItem7_ItemClick(object sender, ItemClickEventArgs e)
        {
            ShowPage(PersistentData.Pages.Start);
        }

        private void ribbonPageGroup9_CaptionButtonClick(object sender, RibbonPageGroupEventArgs e)
        {
            // Only with Ctrl held does the caption button reset the reconciliation dates to
            // DataHelper's default range.
            if (!ModifierKeys.HasFlag(Keys.Control))
            {
                return;
            }
            SetAfstemDates(DataHelper.GetFromDate(), DataHelper.GetToDate());
        }
        private void ShowDetails(object sender, EventArgs e)
        {
            // Menu items carry their target grid in Tag; other senders or tags are ignored. The
            // second argument tells whether the details dock is auto-hidden right now.
            if (!(sender is DXMenuItem item))
            {
                return;
            }
            if (!(item.Tag is GridView gridView))
            {
                return;
            }
            HandleDetailsView(gridView, detailsdpnl.Visibility == DockVisibility.AutoHide);
        }

        private void ShowContacts(object sender, EventArgs e)
        {
            if (!(sender is DXMenuItem item))
            {
                return;
            }
            if (!(item.Tag is GridView gridView))
            {
                return;
            }
            // Works like ShowDetails, for the contacts dock.
            HandleContactsView(gridView, kontaktinfopnl.Visibility == DockVisibility.AutoHide);
        }
        private void ShowSupport()
        {
            // The support popup is created once and added to the form; HideSupport runs when it
            // raises DoHide.
            if (PersistentData.Support == null)
            {
                PersistentData.Support = new SupportUc();
                PersistentData.Support.DoHide += HideSupport;
                Controls.Add(PersistentData.Support);
            }

            var mousePosition = Cursor.Position;
            var position = PointToClient(mousePosition);


            // The popup is placed with its bottom-left corner at the cursor, in form client
            // coordinates, and supportuctimer hides it again.
            PersistentData.Support.Left = position.X;
            PersistentData.Support.Top = position.Y - PersistentData.Support.Height;
            PersistentData.Support.BringToFront();
            PersistentData.Support.Visible = true;
            supportuctimer.Start();
        }

        private void HideSupport()
        {
            // The timer stops first so a pending tick does not fire after hiding. A popup that was
            // never created is left alone.
            supportuctimer.Stop();
            if (PersistentData.Support == null)
            {
                return;
            }

            PersistentData.Support.Visible = false;
        }

        private void HideSupport(object sender, EventArgs e)
        {
            HideSupport();
        }

        private void supportuctimer_Tick(object sender, EventArgs e)
        {
            HideSupport();
        }
        private void barButtonItem113_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The refreshing flag and selected account id are stored in PersistentData, then the
            // reconciliation account list is reloaded for that id.
            SetRefreshing(true, GetSelectedAccountId());
            UpdateAccountListAfstem(GetSelectedAccountId(), true);
        }

        private void SetRefreshing(bool isRefreshing, int selectedId)
        {
            PersistentData.IsRefreshing = isRefreshing;
            PersistentData.IsRefreshingSelectedId = selectedId;
        }

        private void label4_Click(object sender, EventArgs e)
        {
            // Clicking the account title shows its tooltip text in an information box, and only
            // when that text is not blank.
            if (!string.IsNullOrWhiteSpace(accounttitlelbl.ToolTip))
            {
                KonvUiToolbox.Dialogs.InformationBox(accounttitlelbl.ToolTip);
            }
        }
    }
}
