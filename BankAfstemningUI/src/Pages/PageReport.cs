/*
 * Shows a list of external accounts (EAgv1) beside a report grid (rapportgv) of RapportTransaction
 * rows for the selected accounts and date range. Account focus, the date editors, the timers and
 * the header toggle buttons all lead to ShowReport. ShowReport rebuilds the columns in the report
 * language, loads PersistentData.Rapportdata and binds it, and grid events then filter, colour and
 * fill running balances row by row. Filtering reads static PersistentData flags that the header
 * buttons set, and balances sum earlier rows of the same HiddenMasterSort group. The same grid is
 * exported to PDF (with a custom header and logo) or Excel, stored as a note, or used for
 * approvals through the injected event handles.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Diagnostics;
using System.Collections.Generic;
using System.Globalization;
using DevExpress.Utils;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemning.Report;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking2010;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.ButtonsPanelControl;
using DevExpress.Data;
using BankAfstemning.Noter;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Database;
using KonvToolbox;
using BankAfstemningUI.DisplayClasses;
using BankAfstemningUI.UiHelper;
using DevExpress.Utils.Svg;
using KonvBririZaToolbox.Numrator;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Printing;
using KonvUiToolbox;
using TextEdit = DevExpress.XtraEditors.TextEdit;
using BankAfstemning.Utility;

namespace BankAfstemningUI.Pages
{
    public partial class PageReport : UserControl
    {
        /// <summary>
        /// Callbacks into the hosting form: the busy indicator, contact info, account details,
        /// approvals and the status label.
        /// </summary>
        private readonly Utility.EventHandles _eventHandles;
        /// <summary>
        /// Printable link built by the most recent ExportToPdf call; each export replaces it with a
        /// new link on a fresh PrintingSystem.
        /// </summary>
        private PrintableComponentLink _link;

        /// <summary>
        /// Fonts for the PDF page header: the title uses _headerFont, values use _font and captions
        /// use the bold _fontB.
        /// </summary>
        private readonly System.Drawing.Font _headerFont = new System.Drawing.Font("Arial", 14, FontStyle.Bold);
        private readonly System.Drawing.Font _font = new System.Drawing.Font("Arial", 10, FontStyle.Regular);
        private readonly System.Drawing.Font _fontB = new System.Drawing.Font("Arial", 10, FontStyle.Bold);
        /// <summary>
        /// Logo decoded by HandleLogo when printing starts; null means
        /// Link_CreateMarginalHeaderArea draws no logo.
        /// </summary>
        private Image _logoImage;

        /// <summary>
        /// The handles are stored before InitializeComponent runs. Turning off UseF10KeyForMenu
        /// keeps F10 from activating the ribbon's menu and leaves the key for other handlers.
        /// </summary>
        public PageReport(Utility.EventHandles eventHandles)
        {
            _eventHandles = eventHandles;
            InitializeComponent();
            rapafstemningribbon.Manager.UseF10KeyForMenu = false;
        }

        /// <summary>
        /// Exposes the caption icon of the outer group so the host can show it elsewhere.
        /// </summary>
        public SvgImage GetImage => afstemrapgroupcontrol.CaptionImageOptions.SvgImage;

        /// <summary>
        /// Exposes the account grid view, not the report view.
        /// </summary>
        public GridView GridView => EAgv1;

        /// <summary>
        /// False when nothing is focused or the focused handle is not an account row, because
        /// GetRow then gives null or another type.
        /// </summary>
        public bool HasSelectedRow =>
            EAgv1.GetRow(EAgv1.FocusedRowHandle) is ExternalAccount;

        /// <summary>
        /// Passes straight through to the account grid, so a filter set here narrows the accounts
        /// the user can select.
        /// </summary>
        public string ActiveFilterString
        {
            get => EAgv1.ActiveFilterString;
            set => EAgv1.ActiveFilterString = value;
        }

        /// <summary>
        /// Passes the account grid's find-panel text through in both directions.
        /// </summary>
        public string FindFilterText
        {
            get => EAgv1.FindFilterText;
            set => EAgv1.FindFilterText = value;
        }

        /// <summary>
        /// Both views are put in update mode so creating columns doesn't redraw after each one; the
        /// finally block keeps BeginUpdate and EndUpdate paired even if column creation throws.
        /// Report columns are first made in the user's language, or "da" when none is set;
        /// ShowReport builds them again in the report's own language.
        /// </summary>
        public void DoInit()
        {
            EAgv1.BeginUpdate();
            rapportgv.BeginUpdate();
            try
            {
                // The true argument is passed to the account column creator as given; its meaning
                // lies in ColumnsCreator.
                PersistentData.ColumnsCreator.CreateKontoValgKolonner(EAgv1, true);
                PersistentData.ColumnsCreator.CreateRapportColumns(rapportgv, SystemData.Instance.UserSettings.Language ?? "da");
                FixAllDateEditInput();
            }
            finally
            {

                EAgv1.EndUpdate();
                rapportgv.EndUpdate();
            }
        }

        /// <summary>
        /// The RegEx mask accepts one or more letters (including æøåÆØÅ), digits, '+', '-' or '/'.
        /// Users can therefore type relative commands such as "+1" as well as plain dates, and
        /// ParseEditValue turns the text into a date.
        /// </summary>
        private void FixAllDateEditInput()
        {
            foreach (var r in GetDateEdits())
            {
                r.Mask.MaskType = MaskType.RegEx;
                r.Mask.EditMask = @"[A-Za-z0-9+\-/æøåÆØÅ]+";
                // Placeholders are hidden because a free-form regex mask has no fixed slots to
                // show.
                r.Mask.ShowPlaceHolders = false;
                r.ParseEditValue += DateEdit_ParseEditValue;
            }
        }

        /// <summary>
        /// The two repository editors behind the "Fra Dato" and "Til Dato" ribbon items;
        /// FixAllDateEditInput treats both the same way.
        /// </summary>
        private List<RepositoryItemDateEdit> GetDateEdits() =>
            new List<RepositoryItemDateEdit>
            {
                repositoryItemDateEdit1,
                repositoryItemDateEdit2
            };

        /// <summary>
        /// Text beginning with '+' or '-' goes to ValidateDateCommandStr as a relative command; any
        /// other text goes to ValidateDateStr. Handled is set only after parsing succeeds, so on
        /// any exception the editor falls back to its own parsing of the value.
        /// </summary>
        private void DateEdit_ParseEditValue(object sender, ConvertEditValueEventArgs e)
        {
            // A null value is left to the editor's default handling.
            if (e.Value == null)
            {
                return;
            }
            try
            {
                string input = e.Value.ToString();
                var df = new DateFunctionsCore.DateFunctions();
                if (input.StartsWith("+") || input.StartsWith("-"))
                {
                    e.Value = df.ValidateDateCommandStr(input);
                }
                else
                {
                    e.Value = df.ValidateDateStr(input);
                }
                e.Handled = true;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Marks the account grid as having a window handle; UpdateDataGridFromThread checks this
        /// flag before calling Invoke, which needs a handle.
        /// </summary>
        private void EAgc1_HandleCreated(object sender, EventArgs e)
        {
            PersistentData.ReportAccountsHandleReady = true;
        }

        /// <summary>
        /// Must run before the account grid creates its handle, because HandleCreated is raised
        /// only once per handle and a later subscription would leave the ready flag false.
        /// </summary>
        public void SetHandles()
        {
            EAgc1.HandleCreated += EAgc1_HandleCreated;
        }

        /// <summary>
        /// Docks the account panel above the report and moves the title panel into the bottom of
        /// the account group. The early return keeps repeated calls from moving controls again.
        /// When startup is true the height is left for HandleUserLayout to restore from settings;
        /// otherwise it is reset to 250.
        /// </summary>
        public void RearrangeVertical(bool startup)
        {
            if (rapafstemaccountgc.Dock == DockStyle.Top)
            {
                return;
            }
            rapafstemaccountgc.Dock = DockStyle.Top;
            rapafstemaccountsc.Dock = DockStyle.Top;
            rapafstemaccountgc.Controls.Add(rapaccountcontrolpnl);
            rapaccountcontrolpnl.Dock = DockStyle.Bottom;
            if (!startup)
            {
                rapafstemaccountgc.Height = 250;
            }
        }

        /// <summary>
        /// Undoes RearrangeVertical: the account panel goes back to the left and the title panel
        /// back to the top of the outer group. SendToBack puts the ribbon last in the child
        /// collection, which WinForms docks first, so the ribbon stays above the title panel. The
        /// width is always reset to 250.
        /// </summary>
        public void RearrangeHorizontal()
        {
            if (rapafstemaccountgc.Dock == DockStyle.Left)
            {
                return;
            }
            rapafstemaccountgc.Dock = DockStyle.Left;
            rapafstemaccountsc.Dock = DockStyle.Left;
            afstemrapgroupcontrol.Controls.Add(rapaccountcontrolpnl);
            rapaccountcontrolpnl.Dock = DockStyle.Top;
            rapafstemningribbon.SendToBack();
            rapafstemaccountgc.Width = 250;
        }

        /// <summary>
        /// Gives the account panel a quarter of the outer group's width; for example a 1623-pixel
        /// group gives 405 (integer division).
        /// </summary>
        public void SpacePanelsEqually()
        {
            rapafstemaccountgc.Width = afstemrapgroupcontrol.Width / 4;
        }

        /// <summary>
        /// Only with exactly one chosen account is the linked bank's ReportLanguage used, falling
        /// back to the user's language setting. With zero or several accounts the current UI
        /// culture name is returned. The result can be null when both settings are null, which
        /// ShowReport replaces with "da".
        /// </summary>
        private string GetCurrentLanguage()
        {
            var list = GetChosenAccounts();
            if (list.Count != 1)
            {
                return Thread.CurrentThread.CurrentUICulture.Name;
            }
            return PersistentData.ExternalAccountToLinkedBankAccount(list[0])?.ReportLanguage ?? SystemData.Instance.UserSettings.Language;
        }

        /// <summary>
        /// Marks a popup item as the default by giving it a small 6×6 clock icon; passing false
        /// removes the icon.
        /// </summary>
        private void SetDefault(BarButtonItem button, bool setDefault)
        {
            if (setDefault)
            {
                button.ImageOptions.SvgImage = Properties.Resources.appointmentnightclock;
                button.ImageOptions.SvgImageSize = new Size(6, 6);
            }
            else
            {
                button.ImageOptions.SvgImage = null;
            }
        }

        /// <summary>
        /// One setting, AccRepWidth, holds the account panel's size for both layouts: its height
        /// when vertical and its width when horizontal.
        /// </summary>
        public void HandleSaveUserLayout()
        {
            SystemData.Instance.UserSettings.AccRepWidth = SystemData.Instance.UserSettings.VerticalLayout 
                ? rapafstemaccountgc.Height 
                : rapafstemaccountgc.Width;
        }

        /// <summary>
        /// A stored value of zero or less means nothing was saved, so the panel keeps its current
        /// size.
        /// </summary>
        public void HandleUserLayout()
        {
            if (SystemData.Instance.UserSettings.AccRepWidth <= 0)
            {
                return;
            }
            if (SystemData.Instance.UserSettings.VerticalLayout)
            {
                rapafstemaccountgc.Height = SystemData.Instance.UserSettings.AccRepWidth;
                return;
            }
            rapafstemaccountgc.Width = SystemData.Instance.UserSettings.AccRepWidth;
        }

        /// <summary>
        /// Both views are saved under the same application and form keys; the report view uses the
        /// extra "new" key. It is saved only when it has columns, so an empty grid does not replace
        /// a stored layout.
        /// </summary>
        public void SaveLayouts(Layouts layout)
        {
            layout.SaveLayout(EAgv1, "Bankafstemning", "mainform", "EAgv1", "", SystemData.Instance.ActiveUser.UserInit);
            if (rapportgv.Columns.Count > 0)
            {
                layout.SaveLayout(rapportgv, "Bankafstemning", "mainform", "rapportgv", "new", SystemData.Instance.ActiveUser.UserInit);
            }
        }

        /// <summary>
        /// Same rule as SaveLayouts: the report layout is applied only when its columns exist,
        /// since a layout can only match existing columns.
        /// </summary>
        public void LoadLayouts(Layouts layout)
        {
            PersistentData.DoHandleLayout(layout, EAgv1, "Bankafstemning", "mainform", "EAgv1", "");
            if (rapportgv?.Columns.Count > 0)
            {
                PersistentData.DoHandleLayout(layout, rapportgv, "Bankafstemning", "mainform", "rapportgv", "new");
            }
        }

        /// <summary>
        /// The GodkendUdenNote setting decides which of the two approve items gets the default
        /// marker. acceptrptbtn_ItemClick and afstembtn_ItemClick use the same setting to choose
        /// with or without note.
        /// </summary>
        public void HandleDefaultsPopupItems()
        {
            if (SystemData.Instance.UserSettings.GodkendUdenNote)
            {
                SetDefault(barButtonItem37, true);
                SetDefault(barButtonItem35, false);
            }
            else
            {
                SetDefault(barButtonItem37, false);
                SetDefault(barButtonItem35, true);
            }
        }

        /// <summary>
        /// Read-only users get the four action buttons hidden. For other users each button keeps
        /// whatever visibility it already has; nothing is made visible here.
        /// </summary>
        public void HandleReadOnlyButtons()
        {
            acceptrptbtn.Visibility = SystemData.Instance.ActiveUser.IsReadonly ? BarItemVisibility.Never : acceptrptbtn.Visibility;
            afstembtn.Visibility = SystemData.Instance.ActiveUser.IsReadonly ? BarItemVisibility.Never : afstembtn.Visibility;
            afstembogforrapbtn.Visibility = SystemData.Instance.ActiveUser.IsReadonly ? BarItemVisibility.Never : afstembogforrapbtn.Visibility;
            opretpdfbtn.Visibility = SystemData.Instance.ActiveUser.IsReadonly ? BarItemVisibility.Never : opretpdfbtn.Visibility;
        }

        /// <summary>
        /// The bookkeeping button needs both the AfstemBogfores setting and a normal license. The
        /// two "approve all" items need the user's multi-accept right. The "include future" toggle
        /// takes its start value from the system setting.
        /// </summary>
        public void HandleAccessRights()
        {
            afstembogforrapbtn.Visibility = SystemData.Instance.SystemSetting.AfstemBogfores && PersistentData.HasNormalLicense()
                ? BarItemVisibility.Always : BarItemVisibility.Never;

            ShowPdfButton();

            godkendallmnotemnu.Visibility = SystemData.Instance.ActiveUser.HasAllowMultiAccept
                ? BarItemVisibility.Always : BarItemVisibility.Never;
            godkendallunotemnu.Visibility = SystemData.Instance.ActiveUser.HasAllowMultiAccept
                ? BarItemVisibility.Always : BarItemVisibility.Never;
            medtagudenforchk.Checked = SystemData.Instance.SystemSetting.MedtagerPosterudenforPeriode;
        }

        /// <summary>
        /// acceptrptbtn is first shown when report approval is on, the license is normal and the
        /// user isn't read-only. Under DividedApproval that result is replaced by the user's
        /// DividedApprove flag alone. afstembtn ends up visible only under DividedApproval with the
        /// user's DividedAccept flag; without DividedApproval it is always set to Never, whatever
        /// the first test gave.
        /// </summary>
        public void ShowAcceptButton()
        {
            acceptrptbtn.Visibility = SystemData.Instance.SystemSetting.AfstemReport && PersistentData.HasNormalLicense() && !SystemData.Instance.ActiveUser.IsReadonly
                ? BarItemVisibility.Always : BarItemVisibility.Never;
            if (SystemData.Instance.SystemSetting.DividedApproval)
            {
                acceptrptbtn.Visibility = SystemData.Instance.ActiveUser.DividedApprove
                    ? BarItemVisibility.Always : BarItemVisibility.Never;
            }

            afstembtn.Visibility = SystemData.Instance.SystemSetting.AfstemReport && PersistentData.HasNormalLicense() && !SystemData.Instance.ActiveUser.IsReadonly
                ? BarItemVisibility.Always : BarItemVisibility.Never;
            if (SystemData.Instance.SystemSetting.DividedApproval)
            {
                afstembtn.Visibility = SystemData.Instance.ActiveUser.DividedAccept
                    ? BarItemVisibility.Always : BarItemVisibility.Never;
            }
            else
            {
                afstembtn.Visibility = BarItemVisibility.Never;
            }
        }

        /// <summary>
        /// The PDF-note button needs at least one of the three "save on" targets enabled together
        /// with a normal license.
        /// </summary>
        private void ShowPdfButton()
        {
            opretpdfbtn.Visibility = (SystemData.Instance.SystemSetting.GemPaaLikvidKonto ||
                                      SystemData.Instance.SystemSetting.GemPaaEjendom ||
                                      SystemData.Instance.SystemSetting.GemPaaFinansenhed) && PersistentData.HasNormalLicense()
                ? BarItemVisibility.Always : BarItemVisibility.Never;
        }

        /// <summary>
        /// A null account leaves the label and its Tag unchanged. The Tag is set to the account and
        /// later serves exports, notes and approvals as the report's account. Newlines in the name
        /// are replaced by spaces so the label stays on one line.
        /// </summary>
        private void SetAccountLabel1(ExternalAccount account)
        {
            if (account == null)
            {
                return;
            }
            
            raptitlelbl.Text = string.Format(Properties.Resources.MainForm_SetAccountLabel_Konto, 
                account.Name.Replace('\n', Convert.ToChar(' ')).Replace('\n', Convert.ToChar(' ')), account.FinSelskabNr,
                account.FinSelskabsNavn, account.Art);
            try
            {
                raptitlelbl.Tag = account;
                raptitlelbl.ToolTip = "";
                raptitlelbl.ImageOptions.SvgImage = null;
                // Without a comment the label keeps an empty tooltip and no icon.
                if (string.IsNullOrWhiteSpace(account.Kommentar))
                {
                    return;
                }
                // With a comment the hidden commentbtn lends its icon, and five leading spaces
                // leave room for the icon drawn at the left edge. CreateHeader trims these spaces
                // off again.
                raptitlelbl.ToolTip = account.Kommentar;
                raptitlelbl.ImageOptions.SvgImage = commentbtn.ImageOptions.SvgImage;
                raptitlelbl.Text = "     " + raptitlelbl.Text;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Header button 0 is "Vis tidligere poster". It is hidden when earlier transactions are
        /// always shown, and otherwise shown only when CheckGamlePoster is set. Invalidate repaints
        /// the header so the change appears at once.
        /// </summary>
        public void ShowFormerTransactionButtons()
        {
            if (SystemData.Instance.SystemSetting.VisAltidTidligerePoster)
            {
                var btn = (GroupBoxButton)groupControl4.CustomHeaderButtons[0];
                btn.Visible = false;
            }
            else
            {
                var btn = (GroupBoxButton)groupControl4.CustomHeaderButtons[0];
                btn.Visible = SystemData.Instance.SystemSetting.CheckGamlePoster;
            }
            
            groupControl4.Invalidate();
        }

        /// <summary>
        /// The argument is used as a row handle, and rows are read in visible order. Rows whose
        /// HiddenSort isn't 7 return their own BankAmount. A 7 row instead sums, through
        /// CalcValueRapBankSum, the BankAmount of every earlier row in its HiddenMasterSort group
        /// with HiddenSort 12. For example, a group of 12 (100), 12 (-30, Ignored), 4 (50) and then
        /// 7 gives 100 with both toggles off and 70 when either is on. Each call walks back to
        /// handle 0.
        /// </summary>
        private decimal? GetRapBankSumValue(int listSourceRowIndex)
        {
            if (listSourceRowIndex < 0)
            {
                return null;
            }
            var row = (RapportTransaction) rapportgv.GetRow(listSourceRowIndex);
            decimal? calcValue = row.BankAmount;
            if (row.HiddenSort != 7)
            {
                return calcValue;
            }
            calcValue = 0;
            for (var priorRowIndex = listSourceRowIndex - 1; priorRowIndex >= 0; priorRowIndex--)
            {
                var priorRow = (RapportTransaction) rapportgv.GetRow(priorRowIndex);
                calcValue = CalcValueRapBankSum(row, priorRow, calcValue);
            }
            return calcValue;
        }

        /// <summary>
        /// Enables or disables every item of the "Handling" ribbon group at once.
        /// </summary>
        public void HandleRapButtons(bool enabled)
        {
            PersistentData.EnabledButtons(ribbonPageGroup10, enabled);
        }

        /// <summary>
        /// Used while "Vis afstemte" is off. Row types that are always visible are kept. Any other
        /// row is hidden if it is ignored, returned or has a mapping, and is then shown again when
        /// its own toggle is on. For example, an ignored row with a mapping becomes visible as soon
        /// as "skal ikke afstemmes" is checked.
        /// </summary>
        private static void HideAfstemte(RowFilterEventArgs e, GridView view)
        {
            var row = (RapportTransaction) view.DataController.GetListSourceRow(e.ListSourceRow);
            if (RapportTransaction.IsAlwaysVisible(row.HiddenSort))
            {
                e.Visible = true;
                e.Handled = true;
                return;
            }
            e.Visible = !row.Ignored && !row.IsTilbageFoert && !row.HasMapping();
            if (PersistentData.ShowSkalIkkeAfstemmesTransactionsReport && row.Ignored)
            {
                e.Visible = true;
            }
            else if (PersistentData.ShowTilbageForteTransactionReport && row.IsTilbageFoert)
            {
                e.Visible = true;
            }
            e.Handled = true;
        }

        /// <summary>
        /// The event supplies a list-source index; it is turned into a row handle because
        /// GetRapBankSumValue walks row handles.
        /// </summary>
        private void rapportgv_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            int rowHandle = rapportgv.GetRowHandle(e.ListSourceRowIndex);
            if (!rapportgv.GetRowDataExt<RapportTransaction>(rowHandle, out RowDataExt<RapportTransaction> row))
            {
                return;
            }
            HandleDisplayText(e, row, rowHandle);
        }

        /// <summary>
        /// HiddenSort 0 rows repeat each column's caption, which gives a header line per account
        /// block; 9 and 17 rows show blank cells. For other rows, a BankAmount cell with bank text
        /// is recomputed and written back into the row before being formatted as "#,##0.00", whose
        /// separators follow the current culture. Dates are blanked on 3 and 11 rows, and the Bank
        /// cell of a 5 row shows the "returned outside period" resource text.
        /// </summary>
        private void HandleDisplayText(
            CustomColumnDisplayTextEventArgs e, 
            RowDataExt<RapportTransaction> row, 
            int rowHandle)
        {
            switch (row.RowData.HiddenSort)
            {
                case 0:
                    e.DisplayText = e.Column.Caption;
                    break;

                case 9:
                case 17:
                    e.DisplayText = "";
                    break;

                default:
                    switch (e.Column.FieldName)
                    {
                        case "BankAmount":
                        {
                            if (!string.IsNullOrEmpty(row.RowData.BankText))
                            {
                                row.RowData.BankAmount = GetRapBankSumValue(rowHandle);
                                e.DisplayText = row.RowData.BankAmount.GetValueOrDefault().ToString("#,##0.00");
                            }

                            break;
                        }
                        case "Date" when row.RowData.HiddenSort == 3 || row.RowData.HiddenSort == 11:
                            e.DisplayText = "";
                            break;
                        case "Bank":
                        {
                            if (row.RowData.HiddenSort == 5)
                            {
                                e.DisplayText = Properties.Resources.EReturnedOutSitePeriod;
                            }

                            break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Shared by both views, so the added item toggles auto row height on the report view even
        /// when the menu was opened on the account grid. It returns when the grid offers no menu
        /// for the clicked spot.
        /// </summary>
        private void rapportgv_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e?.Menu == null)
            {
                return;
            }
            var menu = new DXMenuItem(Properties.Resources.MainForm_ExternalTransgv_PopupMenuShowing_Visextradata, ReportTransgv_VisEkstradata)
            { 
                BeginGroup = true, Tag = sender 
            };
            e.Menu.Items.Add(menu);
        }

        /// <summary>
        /// Wired to the report card's resize. In the horizontal layout it keeps the title just
        /// right of the account panel and splitter, for example 250 + 15 = 265; in the vertical
        /// layout it stays at 10.
        /// </summary>
        private void groupControl3_Resize(object sender, EventArgs e)
        {
            if (SystemData.Instance.UserSettings.VerticalLayout)
            {
                raptitlelbl.Left = 10;
            }
            else
            {
                raptitlelbl.Left = rapafstemaccountgc.Width + rapafstemaccountsc.Width;
            }
        }

        /// <summary>
        /// Colours account rows by IsAttuned, and the selected state picks a shade. Rows that
        /// aren't accounts, such as group rows, keep their default look.
        /// </summary>
        private void EAgv1_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (!(sender is GridView gv) || !(gv.GetRow(e.RowHandle) is ExternalAccount acc))
            {
                return;
            }

            // GetSelectedRows is checked instead of the focused row because MultiSelect is on and
            // several accounts can be highlighted at once.
            bool selected = gv.GetSelectedRows().Contains(e.RowHandle);
            if (!acc.IsAttuned)
            {
                ((CustomDrawEventArgs)e).Appearance.BackColor = ColorHelper.NotAttunedBackgroundColor(selected);
                ((CustomDrawEventArgs)e).Appearance.ForeColor = ColorHelper.NormalColor;
            }
            else
            {
                ((CustomDrawEventArgs)e).Appearance.BackColor = ColorHelper.AttunedBackgroundColor(selected);
                ((CustomDrawEventArgs)e).Appearance.ForeColor = ColorHelper.NormalColor;
            }
        }

        /// <summary>
        /// Chooses a filter from the static toggles. With "Vis afstemte" off, HideAfstemte also
        /// hides mapped rows. With it on, ShowRowsReconciledAndReturned is used when either of the
        /// other two toggles is checked, and HideHiddenSort otherwise. In both of those cases
        /// mapped rows stay visible.
        /// </summary>
        private void rapportgv_CustomRowFilter(object sender, RowFilterEventArgs e)
        {
            if (!(sender is GridView view))
            {
                return;
            }
            if (!PersistentData.ShowAfstemteTransactionReport)
            {
                HideAfstemte(e, view);
                return;
            }

            var row = (RapportTransaction) view.DataController.GetListSourceRow(e.ListSourceRow);
            if (PersistentData.ShowSkalIkkeAfstemmesTransactionsReport || PersistentData.ShowTilbageForteTransactionReport)
            {
                ShowRowsReconciledAndReturned(e, row);
            }
            else
            {
                HideHiddenSort(e, row);
            }
        }

        /// <summary>
        /// A returned row with HiddenSort 5 gets its own colour, apart from other returned rows.
        /// </summary>
        private void DrawReportCellReturned(RowCellStyleEventArgs e, RapportTransaction row, bool isSelected)
        {
            if (row.IsTilbageFoert)
            {
                if (row.HiddenSort == 5)
                {
                    DrawTransactionCells(e, row.IsTilbageFoert, ColorHelper.TilbagefortAloneColor, isSelected);
                }
                else
                {
                    DrawTransactionCells(e, row.IsTilbageFoert, ColorHelper.TilbagefortColor, isSelected);
                }
            }
        }

        /// <summary>
        /// Ignored rows are tinted with IgnoreColor; other rows are left alone.
        /// </summary>
        private void DrawReportCellIgnored(RowCellStyleEventArgs e, RapportTransaction row, bool isSelected)
        {
            if (row.Ignored)
            {
                DrawTransactionCells(e, row.Ignored, ColorHelper.IgnoreColor, isSelected);
            }
        }

        /// <summary>
        /// Header rows (HiddenSort 0) get the header colour only when ColorReportHeader is set, and
        /// then nothing else. Rows 9 and 17 get no styling at all. Always-visible rows other than 5
        /// are drawn bold. The colour calls that follow each overwrite the last, so the later match
        /// wins: ignored, then returned, then out-of-period, mapped and comparison.
        /// </summary>
        private void rapportgv_RowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            if (!rapportgv.GetRowData<RapportTransaction>(e.RowHandle, out RapportTransaction row))
            {
                return;
            }
            if (SystemData.Instance.SystemSetting.ColorReportHeader && row.HiddenSort == 0)
            {
                ColorReportHeader(e, row);
                return;
            }
            if (row.HiddenSort == 17 || row.HiddenSort == 9)
            {
                return;
            }
            if (RapportTransaction.IsAlwaysVisible(row.HiddenSort) && row.HiddenSort != 5)
            {
                e.Appearance.Font = new System.Drawing.Font(e.Appearance.Font, FontStyle.Bold);
            }
            bool isSelected = rapportgv.GetSelectedRows().Contains(e.RowHandle);
            DrawReportCellIgnored(e, row, isSelected);
            DrawReportCellReturned(e, row, isSelected);

            // The bank amount is recomputed before the row is painted so the stored value matches
            // what HandleDisplayText shows.
            if (e.Column.FieldName == "BankAmount" &&
                    !string.IsNullOrEmpty(row.BankText))
            {
                row.BankAmount = GetRapBankSumValue(e.RowHandle);
            }

            DrawOutOfDateColor(e, row);
            DrawMappedColor(e, row);
            DrawCompareColor(e, row);
        }

        /// <summary>
        /// Fills the unbound "saldobank" column. A HiddenSort 2 row returns its own amount. Any
        /// other row adds the BankAmount of every earlier handle with the same HiddenMasterSort,
        /// whatever its type. For example, amounts 1000 (type 2), 200 and -50 in one group give
        /// 1150 on the third row. With decimal? arithmetic one null amount makes the sum null from
        /// there on.
        /// </summary>
        private decimal? GetRapBankRunningValue(int listSourceRowIndex)
        {
            if (listSourceRowIndex < 0)
            {
                return null;
            }
            var row = (RapportTransaction) rapportgv.GetRow(listSourceRowIndex);
            if (row == null)
            {
                return null;
            }
            decimal? calcValue = row.BankAmount;
            if (row.HiddenSort == 2)
            {
                return calcValue;
            }
            for (var priorRowIndex = listSourceRowIndex - 1; priorRowIndex >= 0; priorRowIndex--)
            {
                var priorRow = (RapportTransaction) rapportgv.GetRow(priorRowIndex);
                if (row.HiddenMasterSort != priorRow.HiddenMasterSort)
                {
                    continue;
                }

                calcValue = calcValue + priorRow.BankAmount;
            }
            return calcValue;
        }

        /// <summary>
        /// A prior row counts only when it is in the same HiddenMasterSort group and has HiddenSort
        /// 12. When either "skal ikke afstemmes" or "tilbageførte" is shown every such row is
        /// added; otherwise ignored and returned rows are left out, which matches what the filter
        /// hides.
        /// </summary>
        private static decimal? CalcValueRapBankSum(RapportTransaction row, RapportTransaction priorRow, decimal? calcValue)
        {
            if (row.HiddenMasterSort != priorRow.HiddenMasterSort)
            {
                return calcValue;
            }

            if (priorRow.HiddenSort != 12)
            {
                return calcValue;
            }

            if (PersistentData.ShowSkalIkkeAfstemmesTransactionsReport || PersistentData.ShowTilbageForteTransactionReport)
            {
                calcValue += priorRow.BankAmount;
            }
            else
            {
                if (!priorRow.Ignored && !priorRow.IsTilbageFoert)
                {
                    calcValue += priorRow.BankAmount;
                }
            }
            return calcValue;
        }

        /// <summary>
        /// Orders rows by HiddenMasterSort, then HiddenSort, then the sorted column's value, and
        /// finally by Id descending (the comparison is negated). Comparer.Default puts null before
        /// any value. If a cast or comparison throws, Handled stays false and the grid uses its
        /// default order. UpdateRapportDataStandard's sort by Date goes through this, so account
        /// blocks and row types keep their order.
        /// </summary>
        private void rapportgv_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (!(sender is GridView view))
            {
                return;
            }

            try
            {
                var row1 = (RapportTransaction) e.RowObject1;
                var row2 = (RapportTransaction) e.RowObject2;
                var thisValue = view.GetListSourceRowCellValue(e.ListSourceRowIndex1, e.Column.FieldName);
                var nextValue = view.GetListSourceRowCellValue(e.ListSourceRowIndex2, e.Column.FieldName);

                e.Result = row1.HiddenMasterSort.CompareTo(row2.HiddenMasterSort);
                if (e.Result == 0)
                {
                    e.Result = row1.HiddenSort.CompareTo(row2.HiddenSort);
                    if (e.Result == 0)
                    {
                        e.Result = Comparer.Default.Compare(thisValue, nextValue);
                        if (e.Result == 0)
                        {
                            e.Result = -row1.Id.CompareTo(row2.Id);
                        }
                    }
                }
                e.Handled = true;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Only 4 and 12 rows that have a mapping are marked, and only in columns whose Name
        /// contains "Saldo".
        /// </summary>
        private void DrawMappedColor(RowCellStyleEventArgs e, RapportTransaction row)
        {
            if (row.HiddenSort != 4 && row.HiddenSort != 12)
            {
                return;
            }
            if (!row.HasMapping() || !e.Column.Name.Contains("Saldo"))
            {
                return;
            }
            e.Appearance.BackColor = ColorHelper.AttunedBackgroundColor(true);
            e.Appearance.ForeColor = ColorHelper.BlackColor;
        }

        /// <summary>
        /// Marks 4 and 12 rows dated before the selected from date, only in "Saldo" columns.
        /// GetSelectedFromDateRpt can refill empty date editors, even during painting.
        /// </summary>
        private void DrawOutOfDateColor(RowCellStyleEventArgs e, RapportTransaction row)
        {
            if (row.HiddenSort != 12 && row.HiddenSort != 4)
            {
                return;
            }
            if (!(row.Date < GetSelectedFromDateRpt()))
            {
                return;
            }
            if (!e.Column.Name.Contains("Saldo"))
            {
                return;
            }
            e.Appearance.BackColor = ColorHelper.AfstemFromDateBackgroundColor;
            e.Appearance.ForeColor = ColorHelper.BlackColor;
        }

        /// <summary>
        /// Comparison rows (HiddenSort 14) turn the attuned colour when Saldo is exactly zero and
        /// the difference colour otherwise.
        /// </summary>
        private void DrawCompareColor(RowCellStyleEventArgs e, RapportTransaction row)
        {
            if (row.HiddenSort != 14)
            {
                return;
            }
            if (row.Saldo == 0)
            {
                e.Appearance.BackColor = ColorHelper.AttunedBackgroundColor(false);
                e.Appearance.ForeColor = ColorHelper.BlackColor;
                return;
            }
            e.Appearance.BackColor = ColorHelper.AmountStateDiffColor;
            e.Appearance.ForeColor = ColorHelper.BlackColor;
        }

        /// <summary>
        /// The selected state shifts the background so a tinted row still looks selected. doColor
        /// false leaves the appearance untouched.
        /// </summary>
        private void ColorizeCell(AppearanceObject appearance, bool doColor, Color color, bool isSelected)
        {
            if (!doColor)
            {
                return;
            }
            appearance.BackColor = ColorHelper.OffsetBackColor(isSelected, color);
            appearance.ForeColor = ColorHelper.OffsetColor;
        }

        private void DrawTransactionCells(RowCellStyleEventArgs e, bool doColor, Color color, bool isSelected)
        {
            ColorizeCell(e.Appearance, doColor, color, isSelected);

        } 

        /// <summary>
        /// Both unbound balance columns are filled only on get requests; set requests are ignored.
        /// The list-source index is turned into a handle because the running sums walk visible
        /// rows.
        /// </summary>
        private void rapportgv_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (!(sender is GridView view))
            {
                return;
            }
            int thisRow = view.GetRowHandle(e.ListSourceRowIndex);
            if (e.Column.FieldName == "saldoboghold" && e.IsGetData)
            {
                e.Value = GetRapBogholdRunningValue(thisRow);
            }
            if (e.Column.FieldName == "saldobank" && e.IsGetData)
            {
                e.Value = GetRapBankRunningValue(thisRow);
            }
        }

        /// <summary>
        /// Same rule as GetRapBankRunningValue but over ExtAmount. A handle with no
        /// RapportTransaction row gives null.
        /// </summary>
        private decimal? GetRapBogholdRunningValue(int listSourceRowIndex)
        {
            if (!rapportgv.GetRowData<RapportTransaction>(listSourceRowIndex, out RapportTransaction row))
            {
                return null;
            }
            if (row == null)
            {
                return null;
            }
            decimal? calcValue = row.ExtAmount;
            if (row.HiddenSort == 2)
            {
                return calcValue;
            }
            for (var priorRowIndex = listSourceRowIndex - 1; priorRowIndex >= 0; priorRowIndex--)
            {
                var priorRow = (RapportTransaction) rapportgv.GetRow(priorRowIndex);
                if (row.HiddenMasterSort != priorRow.HiddenMasterSort)
                {
                    continue;
                }
                calcValue = calcValue + ((RapportTransaction)rapportgv.GetRow(priorRowIndex)).ExtAmount;
            }
            return calcValue;
        }

        /// <summary>
        /// Used when "Vis afstemte" is on and neither other toggle is. Always-visible types are
        /// kept, and other rows are hidden only when ignored or returned, so mapped rows stay.
        /// </summary>
        private static void HideHiddenSort(RowFilterEventArgs e, RapportTransaction row)
        {
            if (RapportTransaction.IsAlwaysVisible(row.HiddenSort))
            {
                e.Visible = true;
                e.Handled = true;
                return;
            }
            e.Visible = !row.Ignored && !row.IsTilbageFoert;
            e.Handled = true;
        }

        /// <summary>
        /// True only when at least one account is selected and the loaded report holds at least one
        /// row. Export and note actions check this first.
        /// </summary>
        public bool AnyReportData()
        {
            if (!GetChosenAccounts().Any())
            {
                return false;
            }
            if (PersistentData.Rapportdata == null)
            {
                return false;
            }
            return PersistentData.Rapportdata.Any();
        }


        /// <summary>
        /// PDF notes and bookkeeping need exactly one selected account on top of loaded data.
        /// </summary>
        public bool OnlyOneReportAccountSelected()
        {
            return AnyReportData() && GetChosenAccounts().Count == 1;
        }

        /// <summary>
        /// Application.DoEvents lets pending window messages, such as the editors' repaint, run
        /// before the caller goes on.
        /// </summary>
        public void SetRptAfstemDates(DateTime from, DateTime to)
        {
            fromDateRpt.EditValue = from;
            toDateRpt.EditValue = to;
            Application.DoEvents();
        }

        /// <summary>
        /// Compares the dates last stored on the account list with the editors' values after
        /// normalisation.
        /// </summary>
        public bool HasReportDateChanged()
        {
            return PersistentData.ReportExternalAccountList.FromDate != GetSelectedFromDateRpt() ||
                    PersistentData.ReportExternalAccountList.ToDate != GetSelectedToDateRpt();
        }

        /// <summary>
        /// If either editor is empty, both are reset from PersistentData together, so the two dates
        /// never mix sources. The value is then converted and passed through
        /// DateHelper.MakeValidFirstDate.
        /// </summary>
        private DateTime GetSelectedFromDateRpt()
        {
            if (fromDateRpt.EditValue == null || toDateRpt.EditValue == null)
            {
                fromDateRpt.EditValue = PersistentData.ReportFromDate;
                toDateRpt.EditValue = PersistentData.ReportToDate;
            }
            return DateHelper.MakeValidFirstDate(Convert.ToDateTime(fromDateRpt.EditValue));
        }

        /// <summary>
        /// The timer is stopped before the dates move and started after. Pressing the key again
        /// within 600 ms starts the countdown over, so several presses end in one report refresh.
        /// </summary>
        public void PriorMonthRpt()
        {
            UpdateReportTimer.Stop();
            SetRptAfstemDates(DateHelper.GetActualPriorDate(GetSelectedFromDateRpt()),
                    DateHelper.GetActualPriorDate(GetSelectedToDateRpt()));
            UpdateReportTimer.Start();
        }

        /// <summary>
        /// Same debounce as PriorMonthRpt, moving both dates forward.
        /// </summary>
        public void NextMonthRpt()
        {
            UpdateReportTimer.Stop();
            SetRptAfstemDates(DateHelper.GetActualNextDate(GetSelectedFromDateRpt()),
                    DateHelper.GetActualNextDate(GetSelectedToDateRpt()));
            UpdateReportTimer.Start();
        }

        /// <summary>
        /// Handle 0 or below (the first row, group rows or no focus) has no row above it, so
        /// nothing happens.
        /// </summary>
        public void PriorKonto()
        {
            if (EAgv1.FocusedRowHandle <= 0)
            {
                return;
            }
            var row = EAgv1.FocusedRowHandle - 1;
            EAgv1.ActualShowGridRow(row);
        }

        /// <summary>
        /// Moves focus one handle down; any limit at the last row is left to ActualShowGridRow.
        /// </summary>
        public void NextKonto()
        {
            var row = EAgv1.FocusedRowHandle + 1;
            EAgv1.ActualShowGridRow(row);
        }

        /// <summary>
        /// SetDates runs only when a normalised editor date differs from the stored report dates.
        /// </summary>
        public void UpdateRapportDates()
        {
            if (PersistentData.ReportFromDate != GetSelectedFromDateRpt() || PersistentData.ReportToDate != GetSelectedToDateRpt())
            {
                SetDates();
            }
        }

        /// <summary>
        /// Copies the normalised editor dates into PersistentData and the account list, so
        /// HasReportDateChanged returns false afterwards.
        /// </summary>
        public void SetDates()
        {
            PersistentData.ReportFromDate = GetSelectedFromDateRpt();
            PersistentData.ReportToDate = GetSelectedToDateRpt();
            PersistentData.ReportExternalAccountList.FromDate = PersistentData.ReportFromDate;
            PersistentData.ReportExternalAccountList.ToDate = PersistentData.ReportToDate;
        }

        /// <summary>
        /// Only with report approval enabled, and only when the from editor is still empty and the
        /// account's approval date is later than the code's cutoff date. It then sets the from date
        /// to that approval day with the time removed.
        /// </summary>
        private void SetReportFromDate(ExternalAccount acc)
        {
            if (!SystemData.Instance.SystemSetting.AfstemReport)
            {
                return;
            }
            if (acc.Godkendt == null ||
                (DateTime) acc.Godkendt <= new DateTime(1950, 1, 1, 0, 0, 0, DateTimeKind.Local) ||
                fromDateRpt.EditValue != null)
            {
                return;
            }
            fromDateRpt.EditValue = acc.Godkendt == null ? null : DateHelper.RemoveTime(((DateTime)acc.Godkendt).Date);
        }

        /// <summary>
        /// Uses the same empty-editor reset and the same MakeValidFirstDate helper as the from
        /// date.
        /// </summary>
        private DateTime GetSelectedToDateRpt()
        {
            if (fromDateRpt.EditValue == null || toDateRpt.EditValue == null)
            {
                fromDateRpt.EditValue = PersistentData.ReportFromDate;
                toDateRpt.EditValue = PersistentData.ReportToDate;
            }
            return DateHelper.MakeValidFirstDate(Convert.ToDateTime(toDateRpt.EditValue));
        }

        /// <summary>
        /// The default changePage true only fills empty editors from PersistentData. With false,
        /// the given dates (null keeps the stored one) go into the editors, PersistentData and the
        /// account list, so all three agree.
        /// </summary>
        public void NavigateToAfstemRapport(
            bool changePage = true, 
            DateTime? from = null, DateTime? to = null)
        {
            if (fromDateRpt.EditValue == null || toDateRpt.EditValue == null)
            {
                fromDateRpt.EditValue = PersistentData.ReportFromDate;
                toDateRpt.EditValue = PersistentData.ReportToDate;
            }
            if (changePage)
            {
                return;
            }
            PersistentData.ReportFromDate = from ?? PersistentData.ReportFromDate;
            PersistentData.ReportToDate = to ?? PersistentData.ReportToDate;
            fromDateRpt.EditValue = PersistentData.ReportFromDate;
            toDateRpt.EditValue = PersistentData.ReportToDate;
            PersistentData.ReportExternalAccountList.FromDate = PersistentData.ReportFromDate;
            PersistentData.ReportExternalAccountList.ToDate = PersistentData.ReportToDate;
        }

        /// <summary>
        /// The UI culture is switched to the report language so that resource texts and column
        /// captions come out in that language. It is set back in finally even after an error. An
        /// unknown culture name makes GetCultureInfo throw, and the catch shows that as an error.
        /// Columns are rebuilt, the stored layout is applied again, auto row height is set from the
        /// setting, and then the data is loaded.
        /// </summary>
        public void ShowReport()
        {
            var currentLanguage = GetCurrentLanguage() ?? "da";
            var originalCultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            try
            {
                if (!Equals(Thread.CurrentThread.CurrentUICulture, CultureInfo.GetCultureInfo(currentLanguage)))
                {
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(currentLanguage);
                }
                PersistentData.ColumnsCreator.CreateRapportColumns(rapportgv, currentLanguage);
                if (rapportgv?.Columns.Count > 0)
                {
                    PersistentData.DoHandleLayout(new Layouts(SystemData.Instance.ValdafenDb), rapportgv, "Bankafstemning", "mainform", "rapportgv", "new");
                }
                if (rapportgv != null)
                {
                    rapportgv.OptionsView.RowAutoHeight = SystemData.Instance.SystemSetting.AutoHeightReport;
                }
                UpdateRapportDataStandard();
            }
            catch (Exception err)
            {
                PersistentData.ShowError(WinApiHelper.FlattenException(err), true, 
                    Properties.Resources.MainForm_DoDubletCleanup_Der_opstod_en_fejl);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = originalCultureInfo;
            }
        }

        public void RefreshReportData()
        {
            rapportgv.RefreshData();
        }

        public void RefreshAccountData()
        {
            EAgv1.RefreshData();
        }

        /// <summary>
        /// Rebinds the account grid and then refocuses the given account; values of zero or below
        /// leave the focus where it is.
        /// </summary>
        public void SetDataSource(int selectedAccountId)
        {
            SetAccountDataSource();
            SelectedAccountId = selectedAccountId;
        }

        /// <summary>
        /// The target id is read before NavigateToAfstemRapport, and -1 keeps the account that is
        /// focused now. The grid is bound only when it has no data source yet.
        /// </summary>
        private void ShowAfstemning(int selectedAccountId = -1)
        {
            var accountId = selectedAccountId == -1 ? SelectedAccountId : selectedAccountId;
            NavigateToAfstemRapport();
            if (EAgc1.DataSource == null)
            {
                SetAccountDataSource();
            }
            SelectedAccountId = accountId;
        }

        public void ShowPage(int selectedAccountId)
        {
            ShowAfstemning(selectedAccountId);
        }

        /// <summary>
        /// InReportAutoSelect is set for the whole run so EAgv1_FocusedRowChanged ignores focus
        /// changes while the report loads. The report is reloaded only when auto-select is on and
        /// the account differs from the last one loaded, but contact info and account details are
        /// refreshed every time. StopWorking and the flag reset are in finally blocks, so an
        /// exception can't leave the busy state set.
        /// </summary>
        private void DoRapAutoSelect()
        {
            PersistentData.InReportAutoSelect = true;
            try
            {
                var acc = EAgv1.GetRow(EAgv1.FocusedRowHandle) as ExternalAccount;
                if (acc == null)
                {
                    return;
                }
                _eventHandles.StartWorking();
                try
                {
                    if (SystemData.Instance.UserSettings.AutoSelectRapAccount && acc != PersistentData.AfstemChosenRapAccount)
                    {
                        UpdateRapportDates();
                        ShowReport();
                        PersistentData.AfstemChosenRapAccount = acc;
                    }
                    _eventHandles.LoadContactInfo(acc.FinSelskabNr, acc.Art);
                    _eventHandles.ShowAccountsDetails(EAgv1);
                }
                finally
                {
                    _eventHandles.StopWorking();
                }
            }
            finally
            {
                PersistentData.InReportAutoSelect = false;
            }
        }

        /// <summary>
        /// Its only caller runs it when ColorReportHeader is set, so the colour comes from
        /// ReportHeaderBackGroundColorOnSaldo, chosen by whether Saldo is exactly zero.
        /// </summary>
        private void ColorReportHeader(RowCellStyleEventArgs e, RapportTransaction row)
        {
            e.Appearance.BackColor = SystemData.Instance.SystemSetting.ColorReportHeader 
                ? ColorHelper.ReportHeaderBackGroundColorOnSaldo(row.Saldo == 0) 
                : ColorHelper.ReportHeaderBackGroundColor;
            e.Appearance.ForeColor = ColorHelper.BlackColor;
        }

        /// <summary>
        /// Reads -1 when no account row is focused. The setter ignores ids of zero or below, ids
        /// not found in the AccountId column and the already-focused row, so it never moves focus
        /// needlessly or fires FocusedRowChanged.
        /// </summary>
        public int SelectedAccountId
        {
            get
            {
                if (EAgv1.GetFocusedRowData<ExternalAccount>(out ExternalAccount row))
                {
                    return row.AccountId;
                }
                return -1;
            }
            set
            {
                if (value <= 0)
                {
                    return;
                }
                var rowHandle = EAgv1.LocateByValue(0, EAgv1.Columns["AccountId"], value);
                if (rowHandle < 0 || rowHandle == EAgv1.FocusedRowHandle)
                {
                    return;
                }
                EAgv1.ActualShowGridRow(rowHandle);
            }
        }

        /// <summary>
        /// No selection clears the title, the Tag and the loaded rows; one account loads a single
        /// report; several load one combined report starting with count 0. Either way the data is
        /// rebound and sorted by Date ascending, which passes through rapportgv_CustomColumnSort.
        /// </summary>
        private void UpdateRapportDataStandard()
        {
            var accList = GetChosenAccounts();
            var count = 0;
            if (accList == null || !accList.Any())
            {
                raptitlelbl.Text = "";
                raptitlelbl.Tag = null;
                PersistentData.Rapportdata?.Clear();
            }
            else if (accList.Count == 1)
            {
                UpdateSingleRapportData(accList);
            }
            else
            {
                UpdateMultipleReportData(accList, count);
            }
            RefreshRapportData();
            DevExpressHelper.SortGridView(rapportgv, "Date", ColumnSortOrder.Ascending);
        }

        /// <summary>
        /// Meant for background threads: Invoke runs the refresh on the UI thread and blocks the
        /// caller until it is done. It is skipped before the grid has a handle, since Invoke needs
        /// one, and while the grid is hidden.
        /// </summary>
        public void UpdateDataGridFromThread()
        {
            if (!PersistentData.ReportAccountsHandleReady || !EAgc1.Visible)
            {
                return;
            }
            EAgc1.Invoke(new MethodInvoker(() => EAgv1.RefreshData()));
        }

        /// <summary>
        /// Rebinds inside an update block. RefreshReportData runs after EndUpdate so filters and
        /// unbound balances are worked out again on the new rows.
        /// </summary>
        private void RefreshRapportData()
        {
            rapportgc.BeginUpdate();
            rapportgv.BeginUpdate();
            try
            {
                rapportgc.DataSource = PersistentData.Rapportdata;
            }
            finally
            {
                rapportgc.EndUpdate();
                rapportgv.EndUpdate();
                RefreshReportData();
            }
        }

        /// <summary>
        /// Binds the shared account list and refreshes it so the rows and colours reflect its
        /// current contents.
        /// </summary>
        private void SetAccountDataSource()
        {
            EAgc1.BeginUpdate();
            EAgv1.BeginUpdate();
            try
            {
                EAgc1.DataSource = PersistentData.ReportExternalAccountList;
            }
            finally
            {
                EAgc1.EndUpdate();
                EAgv1.EndUpdate();
            }
            RefreshAccountData();
        }

        /// <summary>
        /// SetDates runs first so the account list carries the editor dates before it is reloaded.
        /// updateList fetches matched accounts anew. shouldRefreshAddData updates extra data and
        /// account alarms. The page registered as PersistentData.ReportPage is then rebound and
        /// refocused.
        /// </summary>
        public void RefreshRapAccounts(int selectedAccountId, bool updateList = false, bool shouldRefreshAddData = true)
        {
            SetDates();
            if (updateList)
            {
                PersistentData.ReportExternalAccountList.GetMatchedExternalAccounts(
                    SystemData.Instance.ActiveUser, SystemData.Instance.SystemSetting.AdressFunctions, PersistentData.GetCalcMethodParams());
            }

            if (shouldRefreshAddData)
            {
                _eventHandles.UpdateAdditionalData();
                PersistentData.CheckKontoAlarm(PersistentData.ReportExternalAccountList);
            }
            PersistentData.ReportPage.SetDataSource(selectedAccountId);
        }

        /// <summary>
        /// MultiSelect is on, so this can return several accounts; the count decides between single
        /// and combined reports.
        /// </summary>
        private List<ExternalAccount> GetChosenAccounts()
        {
            return EAgv1.GetSelectedRowsData<ExternalAccount>();
        }

        /// <summary>
        /// The title shows the "several accounts" text with a null Tag, so exports use the title
        /// text and approvals get no account. Each account loads its own RapportData, numbered in
        /// turn, and is appended to a new combined list. AddBanktitle is true because this path
        /// runs only for two or more accounts. Column headers are added for every account when
        /// ColorReportHeader is set, otherwise from the second account on; for three accounts that
        /// means the two blocks counted 1 and 2.
        /// </summary>
        private void UpdateMultipleReportData(List<ExternalAccount> accountList, int reportCount)
        {
            raptitlelbl.Text = Properties.Resources.MainForm_UpdateRapportDataKlassisk_Flere;
            raptitlelbl.Tag = null;
            raptitlelbl.ToolTip = "";
            raptitlelbl.ImageOptions.SvgImage = null;
            PersistentData.Rapportdata = new RapportData();
            foreach (var acc in accountList)
            {
                var ad = new RapportData(SystemData.Instance.ValdafenDb, acc)
                {
                    RapCount = reportCount,
                    AddBanktitle = accountList.Count > 1,
                    AddColumnsHeaders = SystemData.Instance.SystemSetting.ColorReportHeader || reportCount >= 1,
                    AddAccountComment = SystemData.Instance.SystemSetting.AddAccountComments
                };
                reportCount++;
                var bank = PersistentData.ExternalAccountToLinkedBankAccount(acc);
                ad.LoadDataNew(
                    GetSelectedFromDateRpt(), GetSelectedToDateRpt(),
                    PersistentData.ShowFormerTransactionsReport,
                    SystemData.Instance.SystemSetting.BenytKontoSaldo,
                    medtagudenforchk.Checked,
                    SystemData.Instance.SystemSetting.KorrigerForReserveredePoster,
                    bank?.ReportLanguage ?? SystemData.Instance.UserSettings.Language);
                // Each row gets the linked bank account's currency; rows of an account with no
                // linked bank keep the value they were loaded with.
                foreach (RapportTransaction row in ad)
                {
                    var linkedAccount = PersistentData.ExternalAccountToLinkedBankAccount(acc);
                    if (linkedAccount != null)
                    {
                        row.Valuta = linkedAccount.Currency;
                    }
                }
                PersistentData.Rapportdata.AddRange(ad);
            }

            // The "earlier transactions" button is enabled for combined reports without checking
            // for old transactions.
            ShowFormerTransactionButtons();
            ((GroupBoxButton)groupControl4.CustomHeaderButtons[0]).Enabled = true;
        }

        /// <summary>
        /// The from date is set from the approval date before the label and the load, so
        /// LoadDataNew sees it. The label's Tag becomes the single account used by exports and
        /// approvals.
        /// </summary>
        private void UpdateSingleRapportData(List<ExternalAccount> accountList)
        {
            var acc = accountList.FirstOrDefault();

            if (acc != null)
            {
                SetReportFromDate(acc);
                SetAccountLabel1(acc);
                PersistentData.Rapportdata = new RapportData(SystemData.Instance.ValdafenDb, accountList.FirstOrDefault())
                {    
                    AddColumnsHeaders = SystemData.Instance.SystemSetting.ColorReportHeader, 
                    AddAccountComment = SystemData.Instance.SystemSetting.AddAccountComments
                };
                var bank = PersistentData.ExternalAccountToLinkedBankAccount(acc);
                PersistentData.Rapportdata.LoadDataNew(
                    GetSelectedFromDateRpt(), GetSelectedToDateRpt(),
                    PersistentData.ShowFormerTransactionsReport, 
                    SystemData.Instance.SystemSetting.BenytKontoSaldo,
                    medtagudenforchk.Checked,
                    SystemData.Instance.SystemSetting.KorrigerForReserveredePoster,
                    bank?.ReportLanguage ?? SystemData.Instance.UserSettings.Language);
            }
            else
            {
                raptitlelbl.Text = "";
                raptitlelbl.Tag = null;
            }
            ShowFormerTransactionButtons();
            // When earlier transactions aren't always shown, the button is enabled only if the
            // account has transactions before ReportFromDate. When they are always shown, the
            // former-transactions flag is forced on and the grid refreshed.
            if (!SystemData.Instance.SystemSetting.VisAltidTidligerePoster)
            {
                if (SystemData.Instance.SystemSetting.CheckGamlePoster && acc != null)
                {
                    ((GroupBoxButton)groupControl4.CustomHeaderButtons[0]).Enabled = PersistentData.HasBankAccountOldTransactions(acc, PersistentData.ReportFromDate);
                }
            }
            else
            {
                PersistentData.ShowFormerTransactionsReport = true;
                if (acc != null)
                {
                    ((GroupBoxButton)groupControl4.CustomHeaderButtons[0]).Enabled = PersistentData.HasBankAccountOldTransactions(acc, PersistentData.ReportFromDate);
                }
                RefreshReportData();
            }
            // Rows are stamped with the linked bank's currency as in the combined path.
            foreach (RapportTransaction row in PersistentData.Rapportdata)
            {
                var linkedAccount = PersistentData.ExternalAccountToLinkedBankAccount(acc);
                if (linkedAccount != null)
                {
                    row.Valuta = linkedAccount.Currency;
                }
            }
        }

        /// <summary>
        /// Stopping first makes the timer fire once per Start. The account list is refreshed with
        /// the current dates before the report is rebuilt.
        /// </summary>
        private void UpdateReportTimer_Tick(object sender, EventArgs e)
        {
            UpdateReportTimer.Stop();
            SetDates();

            RefreshRapAccounts(SelectedAccountId);
            UpdateRapportDates();
            ShowReport();
        }

        /// <summary>
        /// The Tag values 1 to 4 come from the four header buttons. Only tag 1 reloads data,
        /// because earlier transactions need a new query; tags 2 to 4 only change the flags that
        /// the row filter reads, and RefreshReportData filters the rows again. A null Tag converts
        /// to 0 and matches no case.
        /// </summary>
        private void HandleCheckBox(BaseButtonEventArgs e, bool active)
        {
            switch (Convert.ToInt32(((BaseButton)e.Button).Tag))
            {
                case 1:
                    PersistentData.ShowFormerTransactionsReport = active;
                    UpdateRapportDates();
                    ShowReport();
                    break;
                case 2:
                    PersistentData.ShowAfstemteTransactionReport = active;
                    break;
                case 3:
                    PersistentData.ShowSkalIkkeAfstemmesTransactionsReport = active;
                    break;
                case 4:
                    PersistentData.ShowTilbageForteTransactionReport = active;
                    break;
            }

            RefreshReportData();
        }

        /// <summary>
        /// Always-visible rows stay. An ignored row shows when "skal ikke afstemmes" is checked and
        /// a returned row when "tilbageførte" is; any other row shows only when it is neither. For
        /// example, with only "tilbageførte" checked an ignored row stays hidden.
        /// </summary>
        private static void ShowRowsReconciledAndReturned(RowFilterEventArgs e, RapportTransaction row)
        {
            if (RapportTransaction.IsAlwaysVisible(row.HiddenSort))
            {
                e.Visible = true;
            }
            else if ((PersistentData.ShowSkalIkkeAfstemmesTransactionsReport && row.Ignored) ||
                (PersistentData.ShowTilbageForteTransactionReport && row.IsTilbageFoert))
            {
                e.Visible = true;
            }
            else
            {
                e.Visible = !row.Ignored && !row.IsTilbageFoert;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Returns 0 without making a PDF when no note type is set or no account is given.
        /// Otherwise it exports the report to a temporary PDF, stores the whole file's bytes in
        /// NoteRTF with the file name, today's date, the user's initials and the comment, and
        /// returns the id from NoteWriter.
        /// </summary>
        public int CreateNote(ExternalAccount externalAccount, int noteType, string comment)
        {
            var noteID = 0;
            if (SystemData.Instance.SystemSetting.LikvidNoteType <= 0)
            {
                return noteID;
            }
            if (externalAccount == null)
            {
                return noteID;
            }

            var file = CreatePdf();
            var ns = new Numrator(SystemData.Instance.ValdafenDb.Connectionstring);
            var note = new KonvBririZaToolbox.Note.Note
            {
                Filnavn = Path.GetFileName(file),
                Dato = DateTime.Today,
                BrugerInit = SystemData.Instance.ActiveUser.UserInit,
                NoteType = noteType,
                OprettetDato = DateTime.Today,
                RettetDato = DateTime.Today,
                NoteRTF = File.ReadAllBytes(file),
                OprettetAf = SystemData.Instance.ActiveUser.UserInit,
                RettetAf = SystemData.Instance.ActiveUser.UserInit,
                Bemaerkning = comment,
                Type = 5
            };
            noteID = NoteWriter.SaveNoteInBririZa(note, ns, externalAccount, noteID);
            return noteID;
        }

        /// <summary>
        /// FirstRapPage starts as ColorReportHeader, which decides in Rapportgv_BeforePrintRow
        /// whether the first header row breaks the page. The row handler is attached only for this
        /// export and removed in finally, so other printing and Excel export don't break pages or
        /// drop header rows.
        /// </summary>
        private string CreatePdf()
        {
            var filename = PathHelper.GetRandomFileName("pdf");

            PersistentData.FirstRapPage = SystemData.Instance.SystemSetting.ColorReportHeader;
            rapportgv.BeforePrintRow += Rapportgv_BeforePrintRow;
            try
            {
                ExportToPdf(filename);
            }
            finally
            {
                rapportgv.BeforePrintRow -= Rapportgv_BeforePrintRow;
            }
            return filename;
        }
        /// <summary>
        /// The footer's three entries fill its left, centre and right parts: a timestamp with the
        /// user's initials and the Windows user name, an empty centre, and the page-number text
        /// from resources. The marginal header is drawn by Link_CreateMarginalHeaderArea.
        /// </summary>
        private void ExportToPdf(string filename)
        {
            var ps = new DevExpress.XtraPrinting.PrintingSystem();
            _link = new PrintableComponentLink(ps) { Component = rapportgc };
            _link.CreateMarginalHeaderArea += Link_CreateMarginalHeaderArea;
            if (_link.PageHeaderFooter is PageHeaderFooter phf)
            {
                phf.Footer.Content.Clear();
                phf.Footer.Content.Add(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() +
                    " " + SystemData.Instance.ActiveUser.UserInit + "  (AD: " + Environment.UserName + ") ");
                phf.Footer.Content.Add("");
                phf.Footer.Content.Add(Properties.Resources.PageReport_ExportToPdf_Side__Page);
                phf.Footer.Font = _font;
                phf.Footer.LineAlignment = BrickAlignment.Center;
            }
            _link.CreateDocument();
            _link.ExportToPdf(filename);
        }

        /// <summary>
        /// An empty setting clears the logo. Otherwise the base64 text is decoded into an image;
        /// malformed text makes Convert.FromBase64String throw, and this method doesn't catch it.
        /// </summary>
        private void HandleLogo()
        {
            var rsLogo = SystemData.Instance.SystemSetting.ReportLogo;
            if (string.IsNullOrEmpty(rsLogo))
            {
                _logoImage = null;
                return;
            }
            using (var ms = new MemoryStream(Convert.FromBase64String(rsLogo)))
            {
                _logoImage = Image.FromStream(ms);
            }
        }

        /// <summary>
        /// Drawn on each page. With an account in the title's Tag: the report title, a line with
        /// the finance unit and account, a line with the provider and bank account, and the date
        /// range. Without one: the title label's text and the date range. The title area is kept 60
        /// pixels (logo plus padding) short of the right edge, and any exception is swallowed so
        /// the export still finishes.
        /// </summary>
        private void Link_CreateMarginalHeaderArea(object sender, CreateAreaEventArgs e)
        {
            try
            {
                var logoHeight = 50;
                var logoWidth = 50;
                var rightPadding = 10;

                var pageWidth = e.Graph.ClientPageSize.Width;
                if (raptitlelbl.Tag is ExternalAccount acc)
                {
                    var message1 = Properties.Resources.ReconReporttitle;
                    var captionSize = TextRenderer.MeasureText(message1, _headerFont);
                    var r1 = new RectangleF(0, 0, pageWidth - logoWidth - rightPadding, captionSize.Height);
                    e.Graph.StringFormat = new BrickStringFormat(StringAlignment.Near, StringAlignment.Center);
                    e.Graph.Font = _headerFont;
                    e.Graph.DrawString(message1, Color.Black, r1, BorderSide.None);
                    var lineHeight = captionSize.Height;
                    var positionY = lineHeight;

                    e.Graph.StringFormat = new BrickStringFormat(StringAlignment.Near, StringAlignment.Near);
                    WriteTopDataExt(e, positionY, pageWidth, lineHeight,
                        Properties.Resources.DisplayNames_Finansenhed,
                        acc.FinSelskabNr + " " + acc.FinSelskabsNavn,
                        Properties.Resources.DisplayNames_Konto, acc.Art + " " + acc.ArtNavn);
                    lineHeight = _fontB.Height;
                    positionY += lineHeight;

                    var bankTitle = acc.Name.Replace('\n', Convert.ToChar(' ')).Replace('\n', Convert.ToChar(' '));
                    WriteTopData(e, positionY, pageWidth, lineHeight, acc.ProviderName,
                        acc.BankCode + "-" + acc.AccountNumber + " " + bankTitle);
                    positionY += lineHeight;
                    WriteTopData(e, positionY, pageWidth, lineHeight, Properties.Resources.PageReport_Link_CreateMarginalHeaderArea_Date,
                        GetSelectedFromDateRpt().ToString("dd-MM-yyyy") + " - " + GetSelectedToDateRpt().ToString("dd-MM-yyyy"));
                }
                else
                {
                    var message = raptitlelbl.Text;
                    var captionSize = TextRenderer.MeasureText(message, _headerFont);
                    var r1 = new RectangleF(0, 0, pageWidth - logoWidth - rightPadding, captionSize.Height);
                    e.Graph.StringFormat = new BrickStringFormat(StringAlignment.Near, StringAlignment.Center);
                    e.Graph.Font = _headerFont;
                    e.Graph.DrawString(message, Color.Black, r1, BorderSide.None);
                    var lineHeight = captionSize.Height;
                    var positionY = lineHeight;

                    e.Graph.StringFormat = new BrickStringFormat(StringAlignment.Near, StringAlignment.Near);
                    WriteTopData(e, positionY, pageWidth, lineHeight, Properties.Resources.PageReport_Link_CreateMarginalHeaderArea_Date,
                        GetSelectedFromDateRpt().ToString("dd-MM-yyyy") + " - " + GetSelectedToDateRpt().ToString("dd-MM-yyyy"));
                }

                if (_logoImage == null)
                {
                    return;
                }
                var imgWidth = _logoImage.Width;
                var imgHeight = _logoImage.Height;
                // A wider-than-tall logo is rescaled to 50 pixels high with its aspect ratio kept,
                // for example 200×100 → scale 0.5 → 100×50, and right-aligned. Square or tall
                // logos are drawn into a 50×50 box at the right.
                if (imgWidth * 1.0 / imgHeight > 1.0)
                {
                    var miScale = (float)logoHeight / imgHeight;
                    int width = (int)(imgWidth * miScale);
                    var newImage = new Bitmap(width, logoHeight);
                    using (var gr = Graphics.FromImage(newImage))
                    {
                        gr.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        gr.DrawImage(_logoImage, 0, 0, width, logoHeight);
                    }

                    var r = new RectangleF(e.Graph.ClientPageSize.Width - width, 0, width, logoHeight);
                    e.Graph.DrawImage(newImage, r, BorderSide.None, Color.Transparent);
                }
                else
                {
                    var r = new RectangleF(e.Graph.ClientPageSize.Width - logoWidth, 0, logoWidth, logoHeight);
                    e.Graph.DrawImage(_logoImage, r, BorderSide.None, Color.Transparent);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Draws a bold caption at x = 0 and places the text right after it, starting at the
        /// caption's width measured with the regular font.
        /// </summary>
        private void WriteTopData(CreateAreaEventArgs e, float y, float pageWidth, float lineHeight, string caption, string text)
        {
            e.Graph.Font = _fontB;
            var r = new RectangleF(0, y, pageWidth, lineHeight);
            e.Graph.DrawString(caption, Color.Black, r, BorderSide.None);
            e.Graph.Font = _font;
            var captionSize = TextRenderer.MeasureText(caption, _font);
            r = new RectangleF(captionSize.Width, y, pageWidth, lineHeight);
            e.Graph.DrawString(text, Color.Black, r, BorderSide.None);
        }        
        
        /// <summary>
        /// Places four pieces on one line by adding up measured widths: caption, text, caption2,
        /// text2. For widths 80, 120 and 50, caption2 starts at 200 and text2 at 250.
        /// </summary>
        private void WriteTopDataExt(CreateAreaEventArgs e, float y, float pageWidth, float lineHeight, string caption, string text, string caption2, string text2)
        {
            var x = 0;
            e.Graph.Font = _fontB;
            var r = new RectangleF(0, y, pageWidth, lineHeight);
            e.Graph.DrawString(caption, Color.Black, r, BorderSide.None);
            e.Graph.Font = _font;
            var captionSize = TextRenderer.MeasureText(caption, _font);
            r = new RectangleF(captionSize.Width, y, pageWidth, lineHeight);
            e.Graph.DrawString(text, Color.Black, r, BorderSide.None);
            x += captionSize.Width;
            captionSize = TextRenderer.MeasureText(text, _font);
            x += captionSize.Width;

            e.Graph.Font = _fontB;
            r = new RectangleF(x, y, pageWidth, lineHeight);
            e.Graph.DrawString(caption2, Color.Black, r, BorderSide.None);
            captionSize = TextRenderer.MeasureText(caption2, _fontB);
            x += captionSize.Width;
            e.Graph.Font = _font;
            r = new RectangleF(x, y, pageWidth, lineHeight);
            e.Graph.DrawString(text2, Color.Black, r, BorderSide.None);
        }

        /// <summary>
        /// Does nothing without report data; otherwise exports the view with the RTF header and
        /// footer built below.
        /// </summary>
        private void CreateExcel()
        {
            if (!AnyReportData())
            {
                return;
            }
            var caption = CreateHeader();
            var footer = CreateFooter();

            rapportgv.ExportViewToExcel(false, caption, footer, null);
        }

        /// <summary>
        /// Only header rows (HiddenSort 0) are handled. Every header row after the first one met
        /// gets a page break, and the first gets one too unless FirstRapPage was set. With
        /// ColorReportHeader off, header rows are also left out of the print. For three accounts
        /// with that setting off, blocks 2 and 3 each begin on a new page.
        /// </summary>
        private void Rapportgv_BeforePrintRow(object sender, CancelPrintRowEventArgs e)
        {
            if (!rapportgv.GetRowData<RapportTransaction>(e.RowHandle, out var row)) 
            {
                return;
            }

            if (row.HiddenSort != 0)
            {
                return;
            }
            if (!PersistentData.FirstRapPage)
            {
                e.PS.InsertPageBreak((float)e.Y);
            }

            PersistentData.FirstRapPage = false;

            if (!SystemData.Instance.SystemSetting.ColorReportHeader)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Reloads the logo at every print so a changed setting takes effect. Left and right
        /// margins use PrintMargin as is. Top is raised by 100 when below 100 (20 → 120, 150 → 150)
        /// and bottom by 40 when below 40 (20 → 60), leaving room for the drawn header and footer.
        /// Orientation 0 means landscape.
        /// </summary>
        private void rapportgv_PrintInitialize(object sender, PrintInitializeEventArgs e)
        {
            HandleLogo();
            var ps = (PrintingSystemBase)e.PrintingSystem;
            ps.PageSettings.RightMargin = SystemData.Instance.SystemSetting.PrintMargin;
            ps.PageSettings.LeftMargin = SystemData.Instance.SystemSetting.PrintMargin;
            ps.PageSettings.TopMargin = SystemData.Instance.SystemSetting.PrintMargin >= 100
                ? SystemData.Instance.SystemSetting.PrintMargin
                : 100 + SystemData.Instance.SystemSetting.PrintMargin;
            ps.PageSettings.BottomMargin = SystemData.Instance.SystemSetting.PrintMargin >= 40
                ? SystemData.Instance.SystemSetting.PrintMargin
                : 40 + SystemData.Instance.SystemSetting.PrintMargin;
            
            ps.PageSettings.Landscape = SystemData.Instance.SystemSetting.PrintOrientation == 0;
            ps.PrintingDocument.InfoString = string.Format(Properties.Resources.BankAfstemningUser, Environment.UserName);
        }

        /// <summary>
        /// Same text as the PDF footer, wrapped as RTF for the Excel export.
        /// </summary>
        private string CreateFooter()
        {
            return PersistentData.MakeRtfText(DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString() +
                " " + SystemData.Instance.ActiveUser.UserInit + "  (AD: " + Environment.UserName + ") ");
        }

        /// <summary>
        /// Builds the Excel header as RTF, where \fs counts half points, so 24 is 12 pt. Without an
        /// account it shows the title, the label text (trimmed of the icon spaces) and the dates.
        /// With one it shows the finance unit and account on one line, the provider and bank
        /// account on the next, then the dates.
        /// </summary>
        private string CreateHeader()
        {
            var message1 = Properties.Resources.ReconReporttitle;
            var konto = Properties.Resources.DisplayNames_Konto;
            var fin = Properties.Resources.DisplayNames_Finansenhed;
            var acc = raptitlelbl.Tag as ExternalAccount;
            if (acc == null)
            {
                return "{\\rtf1\\ansi\\deff0\r\n" +
                    "{\\fonttbl{\\f0 Arial;}}\r\n" +
                    "\\fs24 \\b " + message1 + " \\b0 " + "\\line\r\n" +
                    "\\fs20 " + raptitlelbl.Text.TrimStart() + "" + "\\line\r\n" +
                    "\\fs20 Dato: \\fs20 " + GetSelectedFromDateRpt().ToString("dd-MM-yyyy") + " - " +
                    GetSelectedToDateRpt().ToString("dd-MM-yyyy") + "\\line\r\n" +
                    "}";
            }
            var bankTitle = acc.Name.Replace('\n', Convert.ToChar(' ')).Replace('\n', Convert.ToChar(' '));
            return "{\\rtf1\\ansi\\deff0\r\n" +
                "{\\fonttbl{\\f0 Arial;}}\r\n" +
                "\\fs20 \\b " + fin + ": \\b0 " + acc.FinSelskabNr + " " + acc.FinSelskabsNavn + ", " +
                "\\b " + konto + ": \\b0 " + acc.Art + " " + acc.ArtNavn + "\\line\r\n" +
                "\\fs20 \\b " + acc.ProviderName + ": \\b0 " + acc.BankCode + "-" + acc.AccountNumber + " " + bankTitle + "\\line\r\n" +
                "\\fs20 \\b Dato: \\b0\\fs20 " + GetSelectedFromDateRpt().ToString("dd-MM-yyyy") + " - " +
                GetSelectedToDateRpt().ToString("dd-MM-yyyy") + "\\line\r\n" +
                "}";
        }

        /// <summary>
        /// Double-clicking a row that isn't an account row does nothing.
        /// </summary>
        private void EAgv1_DoubleClick(object sender, EventArgs e)
        {
            if (!HasSelectedRow)
            {
                return;
            }
            ShowReport();
        }

        /// <summary>
        /// Exports to a temporary PDF and passes it to Process.Start when the file exists.
        /// </summary>
        private void barButtonItem12_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!AnyReportData())
            {
                return;
            }
            var file = CreatePdf();
            if (File.Exists(file))
            {
                Process.Start(file);
            }
        }

        /// <summary>
        /// Needs data and exactly one account, asks for confirmation, and then stores the PDF as a
        /// note on the account held in the title's Tag, dated with the report's to date.
        /// </summary>
        private void barButtonItem10_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!AnyReportData())
            {
                return;
            }
            if (!OnlyOneReportAccountSelected())
            {
                return;
            }
            var lokalitet = PersistentData.HvorTekst();
            var msg = string.Format(Properties.Resources.MainForm_barButtonItem10_ItemClick_Onsker_du_at_oprette_Pdf_note_paa__0___, lokalitet);
            if (Dialogs.QuestionBox(msg, Properties.Resources.MainForm_barButtonItem10_ItemClick_Opret_Pdf_note, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK)
            {
                CreateNote(raptitlelbl.Tag as ExternalAccount, SystemData.Instance.SystemSetting.LikvidNoteType,
                    string.Format(Properties.Resources.MainForm_barButtonItem10_ItemClick_Bankafstemningrapport_pr___0_, PersistentData.ReportToDate.ToShortDateString()));
            }
        }

        /// <summary>
        /// After confirmation the order is: create the PDF note, create the bookkeeping entry from
        /// its id (0 when no note was made), refresh the account list, approve the account at
        /// BankReport level and set the status text. Without an account in the title's Tag nothing
        /// is done.
        /// </summary>
        private void barButtonItem16_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!AnyReportData())
            {
                return;
            }
            if (!OnlyOneReportAccountSelected())
            {
                return;
            }
            if (Dialogs.QuestionBox(Properties.Resources.MainForm_barButtonItem16_ItemClick_1_Onsker_du_at_bogfore_afstemningen___, 
                Properties.Resources.MainForm_barButtonItem16_ItemClick_1_Bogfor_afstemning, 
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK)
            {
                if (!(raptitlelbl.Tag is ExternalAccount chosenAccount))
                {
                    return;
                }
                BankAfstemningUI.Utility.BookKeeping.CreateBogforing(
                    CreateNote(chosenAccount, SystemData.Instance.SystemSetting.LikvidNoteType,
                        string.Format(Properties.Resources.MainForm_barButtonItem10_ItemClick_Bankafstemningrapport_pr___0_, 
                            PersistentData.ReportToDate.ToShortDateString())));
                RefreshRapAccounts(chosenAccount.AccountId, false, true);
                _eventHandles.ApproveBankId(chosenAccount, true, PersistentData.ReportToDate, ApproveLevel.BankReport);
                _eventHandles.SetStatusLbl(Properties.Resources.MainForm_CreateNote_Afstemmelse_godkendt__note_importeret_til_likvidkonto, true);
            }
        }

        /// <summary>
        /// Excel export of the current report view.
        /// </summary>
        private void barButtonItem11_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            CreateExcel();
        }

        /// <summary>
        /// Also wired to CustomButtonClick, so a click goes through HandleCheckBox with active true
        /// as well.
        /// </summary>
        private void groupControl4_CustomButtonChecked(object sender, BaseButtonEventArgs e)
        {
            HandleCheckBox(e, active: true);
        }

        private void groupControl4_CustomButtonUnchecked(object sender, BaseButtonEventArgs e)
        {
            HandleCheckBox(e, active: false);
        }

        /// <summary>
        /// Shows the account comment that SetAccountLabel1 stored in the tooltip; a label without a
        /// comment ignores the click.
        /// </summary>
        private void raptitlelbl_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(raptitlelbl.ToolTip))
            {
                Dialogs.InformationBox(raptitlelbl.ToolTip);
            }
        }

        /// <summary>
        /// Restarting the 600 ms timer means quick focus moves end in one report load. Changes made
        /// by DoRapAutoSelect itself, or made while auto-select is off, are ignored.
        /// </summary>
        private void EAgv1_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            if (PersistentData.InReportAutoSelect || !SystemData.Instance.UserSettings.AutoSelectRapAccount)
            {
                return;
            }
            rapaccountselecttimer.Restart();
        }

        /// <summary>
        /// One-shot: stopped before loading, then the action buttons are enabled again.
        /// </summary>
        private void rapaccountselecttimer_Tick(object sender, EventArgs e)
        {
            rapaccountselecttimer.Stop();

            DoRapAutoSelect();
            PersistentData.ReportPage.HandleRapButtons(true);
        }

        /// <summary>
        /// Reloads the matched account list from the source and keeps the current account focused.
        /// </summary>
        private void barButtonItem33_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            RefreshRapAccounts(SelectedAccountId, updateList: true);
        }

        /// <summary>
        /// Unbound address columns of the account grid are filled by AddressDisplay.
        /// </summary>
        private void EAgv1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            AddressDisplay.DisplayAddress(e, EAgv1);
        }

        /// <summary>
        /// Toggles auto row height, which shows or hides the extra lines of multi-line cells.
        /// </summary>
        private void ReportTransgv_VisEkstradata(object sender, EventArgs e)
        {
            rapportgv.OptionsView.RowAutoHeight = !rapportgv.OptionsView.RowAutoHeight;
        }

        /// <summary>
        /// F5 triggers this item even when it isn't shown, so the click is ignored unless the item
        /// has a visible link.
        /// </summary>
        private void BtnAfstemningOpdater_ItemClick_1(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (e.Item.GetVisibleLinks().Count <= 0)
            {
                return;
            }
            ShowReport();
        }

        /// <summary>
        /// Approves the title's account with a note at BankReport level for the report's to date,
        /// then repaints the account list.
        /// </summary>
        private void GodkendRapportMedNote_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _eventHandles.Godkend(GodkendelseType.MedNote, raptitlelbl.Tag as ExternalAccount, new UserMessages(),
                PersistentData.ReportToDate, ApproveLevel.BankReport, false);
            RefreshAccountData();
        }

        /// <summary>
        /// As the item above, without a note.
        /// </summary>
        private void GodkendRapportUdenNote_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _eventHandles.Godkend(GodkendelseType.UdenNote, raptitlelbl.Tag as ExternalAccount, new UserMessages(),
                PersistentData.ReportToDate, ApproveLevel.BankReport, false);
            RefreshAccountData();
        }

        /// <summary>
        /// Approves with note every possible account in the whole report account list, not just the
        /// selected ones.
        /// </summary>
        private void barButtonItem49_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _eventHandles.GodkendPossibles(GodkendelseType.MedNote, PersistentData.ReportExternalAccountList);
            RefreshAccountData();
        }

        /// <summary>
        /// As the item above, without a note.
        /// </summary>
        private void barButtonItem50_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            _eventHandles.GodkendPossibles(GodkendelseType.UdenNote, PersistentData.ReportExternalAccountList);
            RefreshAccountData();
        }

        /// <summary>
        /// Under divided approval this button records AfstemDone instead of BankReport. With or
        /// without note follows the same user setting that HandleDefaultsPopupItems marks.
        /// </summary>
        private void acceptrptbtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var approveLevel = SystemData.Instance.SystemSetting.DividedApproval
                ? ApproveLevel.AfstemDone
                : ApproveLevel.BankReport;
            _eventHandles.Godkend(SystemData.Instance.UserSettings.GodkendUdenNote
                ? GodkendelseType.UdenNote
                : GodkendelseType.MedNote,
                raptitlelbl.Tag as ExternalAccount, new UserMessages(),
                PersistentData.ReportToDate, approveLevel, false);
            RefreshAccountData();
        }

        private void rapafstemaccountgc_CustomButtonClick(object sender, BaseButtonEventArgs e)
        {
            ShowReport();
        }

        private void afstemrapgroupcontrol_DoubleClick(object sender, EventArgs e)
        {
            SpacePanelsEqually();
        }

        private void afstemrapgroupcontrol_CustomButtonClick(object sender, BaseButtonEventArgs e)
        {
            SpacePanelsEqually();
        }

        /// <summary>
        /// Works on the focused account rather than the title's account. If the account's TilDato
        /// is later than the selected to date, the user must confirm first and Cancel stops the
        /// approval. The approval itself is dated PersistentData.ReportToDate at AccountApproval
        /// level.
        /// </summary>
        private void afstembtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!(EAgv1.GetRow(EAgv1.FocusedRowHandle) is ExternalAccount acc))
            {
                return;
            }

            var rptToDateToUse = acc.TilDato ?? GetSelectedToDateRpt();
            var useToDate = true;
            if (rptToDateToUse>GetSelectedToDateRpt())
            {
                useToDate = Dialogs.QuestionBox(string.Format(Properties.Resources.Rapporten_Approve_Error,rptToDateToUse.ToShortDateString()), Properties.Resources.Rapport_Approval_Date_Validation,
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK;

            }

            if (!useToDate)
            {
                return;
            }

            _eventHandles.Godkend(SystemData.Instance.UserSettings.GodkendUdenNote
                ? GodkendelseType.UdenNote
                : GodkendelseType.MedNote,
                acc, new UserMessages(),
                PersistentData.ReportToDate, ApproveLevel.AccountApproval, false);

            RefreshAccountData();
        }
    }
}
