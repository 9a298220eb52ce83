/*
 * Runs a quick search for one account from the controls on the form. The constructor builds the
 * grid columns, restores the user's saved search kinds and then the saved grid layout. Search asks
 * TryGetArgs to turn the editors into one FindTransationsArgs, passes it to the bank line search
 * and the ledger search, and binds the combined hits to the grid. Enter in an editor starts a
 * search, and Enter or a double click in the grid hands the focused hit to OnFind. SaveSettings
 * writes the search kinds and grid layout back for the active user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Args;
using BankAfstemning.Models;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Database;
using BankAfstemningUI.Properties;
using BankAfstemningUI.UiHelper;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Views.Grid;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// Searches the bank lines and the ledger postings of one account by amount (exact, near by,
    /// between or none), text and date, and lists the hits. A double click on a hit raises OnFind,
    /// so the main window can show it. The search kinds chosen are kept per user by SaveSettings.
    /// </summary>
    public partial class QuickSearchUc : UserControl
    {
        /// <summary>
        /// Prefixed to each stored setting key, giving keys such as "QuickSearchbelobtype".
        /// </summary>
        private const string SettingPrefix = "QuickSearch";
        private ExternalAccount _account;
        /// <summary>
        /// Stays 0 until MaxAntalSearch is set, and is passed to both searches as MaxItemsCount.
        /// </summary>
        private int _maxAntalSearch;

        /// <summary>
        /// Starts as an empty handler, so ShowFocused can call it when nobody has subscribed.
        /// </summary>
        public EventHandler<QuickSearchResult> OnFind { get; set; } = (sender, result) => { };

        public QuickSearchUc(ExternalAccount account, DateTime from, DateTime to)
        {
            InitializeComponent();
            _account = account;
            fradatoedt.DateTime = from;
            tildatoedt.DateTime = to;
            // In the designer the date fields are still filled, but the database-backed columns,
            // settings and layout are skipped.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;

            // The columns are created before the saved layout is loaded at the end of the
            // constructor.
            PersistentData.ColumnsCreator.CreateSearchKolonner(gridView1);
            LoadSettings();
            new Layouts(SystemData.Instance.ValdafenDb).LoadLayout(gridView1, "Bankafstemning", "QuickSearchUc", "gridView1", Name, SystemData.Instance.ActiveUser.UserInit);
        }

        /// <summary>
        /// The most hits each search returns; 0 or less returns all.
        /// </summary>
        public int MaxAntalSearch
        {
            set
            {
                _maxAntalSearch = value;
                // The tooltip shows the new limit, for example 500 gives a text with 500 in it.
                sogbtn.ToolTip = string.Format(Resources.QuickSearchUc_SetTooltip_Sogningen_returnerer_altid_de_forste__0__hits_den_finder, value);
            }
        }

        /// <summary>
        /// Later searches look in this account; the hits of the former account are cleared.
        /// </summary>
        public void SetAccount(ExternalAccount account)
        {
            _account = account;
            // Clears the hits of the former account so they cannot be taken for hits of the new
            // one.
            gridControl1.DataSource = null;
            statuslbl.Text = string.Empty;
        }

        public void FocusFirstControl()
        {
            frabelobedt.Focus();
            frabelobedt.SelectAll();
        }

        public void SaveSettings()
        {
            var settings = SystemData.Instance.UserSettings;
            if (settings == null) return;
            // The fallbacks 0 and 2 are the same defaults that LoadSettings and TryGetArgs use.
            settings.AddDynamicSetting(SettingPrefix + "belobtype", Convert.ToString(belobtypecbe.EditValue ?? 0));
            settings.AddDynamicSetting(SettingPrefix + "datotype", Convert.ToString(datotypecbe.EditValue ?? 2));
            settings.AddDynamicSetting(SettingPrefix + "dubletter", dubletchk.Checked.ToString());
            settings.Save(SystemData.Instance.ValdafenDb, SystemData.Instance.ActiveUser);
            new Layouts(SystemData.Instance.ValdafenDb).SaveLayout(gridView1, "Bankafstemning", "QuickSearchUc", "gridView1", Name, SystemData.Instance.ActiveUser.UserInit, false);
        }

        private void LoadSettings()
        {
            // The defaults are set first so they stay in place when nothing has been stored yet.
            belobtypecbe.EditValue = 0;
            datotypecbe.EditValue = 2;
            var settings = SystemData.Instance.UserSettings;
            // Only the amount kind key is checked; once it exists, the date kind and duplicate
            // keys are read as stored with it.
            if (settings == null || !settings.HasDynamicSetting(SettingPrefix + "belobtype")) return;
            belobtypecbe.EditValue = settings.GetDynamicSetting<int>(SettingPrefix + "belobtype");
            datotypecbe.EditValue = settings.GetDynamicSetting<int>(SettingPrefix + "datotype");
            dubletchk.Checked = settings.GetDynamicSetting<bool>(SettingPrefix + "dubletter");
        }

        /// <summary>
        /// Parses in the current culture with NumberStyles.Number, so sign, thousands separators
        /// and decimals are accepted. For example, under a Danish culture "1.234,50" gives 1234.5.
        /// Empty text fails and leaves amount null.
        /// </summary>
        private static bool TryGetAmount(string text, out double? amount)
        {
            amount = null;
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var value)) return false;
            amount = (double)value;
            return true;
        }

        /// <summary>
        /// False when the amounts the chosen kind needs are missing or not numbers. A near-by search
        /// divides by the amount, so it needs one that is not 0.
        /// </summary>
        private bool TryGetArgs(out FindTransationsArgs args)
        {
            // A missing linked account gives AccountId 0, which later makes Search skip the bank
            // lines.
            args = new FindTransationsArgs
            {
                AccountSearchType = -1,
                FinansEnhedsSearchType = -1,
                AfstemDateSearchType = -1,
                AccountId = _account.LinkedAccountId.GetValueOrDefault(),
                Konto = _account.Art,
                FromFinansEnhed = _account.FinSelskabNr.GetValueOrDefault(),
                AmountSearchType = Convert.ToInt32(belobtypecbe.EditValue ?? 0),
                DateSearchType = Convert.ToInt32(datotypecbe.EditValue ?? 2),
                From = fradatoedt.DateTime.Date,
                To = tildatoedt.DateTime.Date,
                MaxItemsCount = _maxAntalSearch,
                UseValuta = _account.BenytValuta,
                MedtagDubletter = dubletchk.Checked
            };

            if (!string.IsNullOrWhiteSpace(tekstedt.Text))
            {
                // Plain text is searched anywhere in the line; text with wildcards is used as it is.
                var text = tekstedt.Text.Trim();
                // For example, "husleje" becomes "%husleje%", while "hus%" is kept unchanged.
                args.Text = text.IndexOfAny(new[] { '%', '_' }) >= 0 ? text : "%" + text + "%";
            }

            // Kinds 0 and 1 need only the from-amount and kind 2 needs both amounts. Any other
            // kind needs no amount, so for that kind the amount text is ignored even if it is
            // invalid.
            switch (args.AmountSearchType)
            {
                case 0:
                case 1:
                    // When TryGetAmount succeeds, amount is never null, so the zero test only
                    // rejects an entered 0 for kind 1.
                    if (!TryGetAmount(frabelobedt.Text, out var amount) || args.AmountSearchType == 1 && amount == 0) return false;
                    args.FraBelob = amount;
                    return true;
                case 2:
                    // Between does not check the order, so from 500 to 100 is passed on as it is.
                    if (!TryGetAmount(frabelobedt.Text, out var fra) || !TryGetAmount(tilbelobedt.Text, out var til)) return false;
                    args.FraBelob = fra;
                    args.TilBelob = til;
                    return true;
                default:
                    return true;
            }
        }

        private void Search()
        {
            // Without an account nothing happens, and the status text is not touched.
            if (_account == null) return;
            if (!TryGetArgs(out var args))
            {
                // The grid keeps any earlier hits; only the status shows the bad input.
                statuslbl.Text = Resources.QuickSearchUc_invalidinput;
                return;
            }

            statuslbl.Text = Resources.QuickSearchUc_Searching;
            // Lets the form repaint the status text before the search blocks the UI thread.
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                var hits = new List<QuickSearchResult>();
                // Bank lines are searched only for an account that has a linked bank account.
                if (bankchk.Checked && args.AccountId > 0)
                {
                    hits.AddRange(new BankTransactionList(SystemData.Instance.ValdafenDb, Translator.Instance,
                        SystemData.Instance.SystemSetting.HandleDoubleTransactions).FindTransaction(args));
                }
                // The ledger search runs whether or not the account has a bank link.
                if (bogholderichk.Checked)
                {
                    hits.AddRange(new ExternalTransactionList(SystemData.Instance.ValdafenDb).FindTransaction(args,
                        PersistentData.GetExternalTransactionTableName(), PersistentData.GetMappingTableName()));
                }

                // Bank hits come first in the list, followed by ledger hits.
                gridControl1.DataSource = hits;
                gridView1.RefreshData();
                statuslbl.Text = $"{Resources.QuickSearchUc_Searching_Done}: {hits.Count} {Resources.QuickSearchUc_hits}";
            }
            catch (Exception ex)
            {
                // On failure the former grid contents stay and the error is shown to the user.
                statuslbl.Text = string.Empty;
                PersistentData.ShowError(ex.Message);
            }
            finally
            {
                // Restores the cursor whether the search succeeded or threw.
                Cursor.Current = Cursors.Default;
            }
        }

        private void sogbtn_Click(object sender, EventArgs e)
        {
            Search();
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            e.Handled = true;
            // Setting SuppressKeyPress keeps Enter from also reaching the editor itself.
            e.SuppressKeyPress = true;
            Search();
        }

        private void belobtypecbe_EditValueChanged(object sender, EventArgs e)
        {
            var type = Convert.ToInt32(belobtypecbe.EditValue ?? 0);
            // Kinds 0 to 2 use the from-amount, and only kind 2 uses the to-amount, so kind 3
            // disables both fields.
            frabelobedt.Enabled = type <= 2;
            tilbelobedt.Enabled = type == 2;
        }

        private void datotypecbe_EditValueChanged(object sender, EventArgs e)
        {
            // The to-date is used only for date kinds 2 and up, and 2 is the default.
            tildatoedt.Enabled = Convert.ToInt32(datotypecbe.EditValue ?? 2) >= 2;
        }

        private void ShowFocused()
        {
            // Nothing is raised when no row with data has focus.
            if (gridView1.GetFocusedRowData(out QuickSearchResult result))
                OnFind(this, result);
        }

        private void gridView1_DoubleClick(object sender, EventArgs e)
        {
            ShowFocused();
        }

        private void gridView1_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the grid does the same as a double click.
            if (e.KeyCode == Keys.Enter)
                ShowFocused();
        }

        private void gridView1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e?.Menu == null) return;

            // Only ledger postings can be followed to the lines they were posted with.
            var ledgerIds = gridView1.GetSelectedRowsData<QuickSearchResult>()
                .Where(r => r.TransactionId > 0 && r.Placering != null && r.Placering.StartsWith(Resources.QuickSearchUc_ShowFollowTrans_Bogholderi))
                .Select(r => r.TransactionId).ToList();
            // Ledger rows are recognised by their Placering text starting with the ledger label.
            // The ids are captured when the menu opens, so the dialog shows that selection.
            if (ledgerIds.Any())
            {
                e.Menu.Items.Add(new DXMenuItem(Resources.MainForm_ExternalTransgv_PopupMenuShowing_Follow, (s, a) =>
                    new FollowTransDlg(ledgerIds, string.Format(Resources.MainForm_ShowFollowTrans_Folg_poster___0__, _account?.Name)).Show()));
            }

            // The export item is always added, with a separator above it.
            e.Menu.Items.Add(new DXMenuItem(Resources.MainForm_ExternalTransgv_PopupMenuShowing_Exporter_til_Excel, (s, a) =>
                gridView1.ExportViewToExcel(false, Resources.QuickSearchUc_ExternalTransgvtoExcel_Sogeresultat)) { BeginGroup = true });
        }
    }
}
