/*
 * Edits a list of alarm rules held in _regler and shown in the grid. Focusing a row copies that
 * rule into the editors, guarded by _showing. Any later edit writes all fields straight back into
 * the focused rule object and refreshes the grid. New, copy and delete change _regler and then
 * re-show the focused rule. Regler returns the rules sorted by priority, and export writes that
 * sorted list to a semicolon-separated file chosen in a dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BankAfstemning.Formel;
using BankAfstemning.Models;
using BankAfstemningUI.Properties;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using KonvToolbox;
using KonvUiToolbox;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// Editor of a list of alarm rules (name, comment, priority and the rule, a formula over the
    /// given columns). The grid lists the rules; the fields below it edit the focused one. The
    /// rules can be exported to a semicolon-separated file.
    /// </summary>
    public partial class AlarmReglerUc : UserControl
    {
        /// <summary>
        /// Used only to offer columns in the formula dialog.
        /// </summary>
        private readonly List<ColInfoClass> _columns;
        /// <summary>
        /// The setter binds the grid to this same list, so adds and removes show after
        /// RefreshDataSource.
        /// </summary>
        private List<AlarmRegel> _regler = new List<AlarmRegel>();

        /// <summary>
        /// True while the fields are filled from the focused rule, so that filling them does not
        /// write back into the rule.
        /// </summary>
        private bool _showing;

        public AlarmReglerUc(List<ColInfoClass> columns)
        {
            InitializeComponent();
            _columns = columns;

            var cc = new ColumnsCreator();
            // Four read-only columns with display names taken from the AlarmRegel properties, at
            // widths from 50 to 300.
            cc.OpretFelt(reglergv, nameof(AlarmRegel.Prioritet), HelperReflectionExtensions.GetPropertyDisplayString<AlarmRegel>(i => i.Prioritet), 50);
            cc.OpretFelt(reglergv, nameof(AlarmRegel.Navn), HelperReflectionExtensions.GetPropertyDisplayString<AlarmRegel>(i => i.Navn), 150);
            cc.OpretFelt(reglergv, nameof(AlarmRegel.Kommentar), HelperReflectionExtensions.GetPropertyDisplayString<AlarmRegel>(i => i.Kommentar), 150);
            cc.OpretFelt(reglergv, nameof(AlarmRegel.Pattern), HelperReflectionExtensions.GetPropertyDisplayString<AlarmRegel>(i => i.Pattern), 300);
            // No row is focused yet, so this clears the fields and disables the panel.
            ShowRegel();
        }

        /// <summary>
        /// The rules in priority order; a null list is shown as no rules.
        /// </summary>
        public List<AlarmRegel> Regler
        {
            get
            {
                // Returns a new list holding the same rule objects. OrderBy is stable, so
                // priorities 3, 1, 3 come out as 1, 3, 3, with the two 3s in their list order.
                return _regler.OrderBy(r => r.Prioritet).ToList();
            }
            set
            {
                // The caller's list is kept as given, so edits and deletions change that list and
                // its rule objects.
                _regler = value ?? new List<AlarmRegel>();
                reglergc.DataSource = _regler;
                reglergc.RefreshDataSource();
                ShowRegel();
            }
        }

        private AlarmRegel FocusedRegel => reglergv.GetFocusedRow() as AlarmRegel;

        private void ShowRegel()
        {
            var regel = FocusedRegel;
            _showing = true;
            try
            {
                // A missing rule or a null name or comment shows as empty text.
                navnedt.Text = regel?.Navn?.Value ?? string.Empty;
                kommentaredt.Text = regel?.Kommentar?.Value ?? string.Empty;
                // When no rule is focused, the null-conditional yields null, so the priority box
                // is cleared.
                prioritetedt.Text = regel?.Prioritet.ToString() ?? string.Empty;
                regeledt.Text = regel?.Pattern ?? string.Empty;
                regelpnl.Enabled = regel != null;
            }
            finally
            {
                _showing = false;
            }
        }

        private void AddRegel(AlarmRegel regel)
        {
            _regler.Add(regel);
            reglergc.RefreshDataSource();
            // The new rule is the last list entry; GetRowHandle turns that list index into a row
            // handle, so it gets focus even if the grid is sorted.
            reglergv.FocusedRowHandle = reglergv.GetRowHandle(_regler.Count - 1);
            ShowRegel();
            navnedt.Focus();
        }

        private void reglergv_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            ShowRegel();
        }

        private void field_EditValueChanged(object sender, EventArgs e)
        {
            var regel = FocusedRegel;
            // When focus moves from rule A to rule B, setting the name box fires this handler
            // while the other boxes still hold A's comment, priority and pattern. Without the
            // _showing check, those values would be written into B.
            if (_showing || regel == null)
            {
                return;
            }

            // Every edit rewrites all fields from the editors, not just the one that changed.
            regel.Navn = new CData(navnedt.Text);
            regel.Kommentar = new CData(kommentaredt.Text);
            // A priority that is not a number keeps the rule's last one.
            if (int.TryParse(prioritetedt.Text, out var prioritet))
            {
                regel.Prioritet = prioritet;
            }
            regel.Pattern = regeledt.Text;
            reglergv.RefreshData();
        }

        private void regeledt_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            var dlg = new ComponentDlg(regeledt.Text, _columns);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Setting the text raises EditValueChanged, so field_EditValueChanged stores the
                // new pattern in the rule.
                regeledt.Text = dlg.Expression;
            }
        }

        private void nybtn_Click(object sender, EventArgs e)
        {
            // The new rule gets one above the highest priority, for example 6 when 2 and 5 exist,
            // or 1 in an empty list.
            var prioritet = _regler.Any() ? _regler.Max(r => r.Prioritet) + 1 : 1;
            AddRegel(new AlarmRegel { Navn = new CData(Resources.SystemSettingsDlg_simpleButton5_Click_1_Ny), Kommentar = new CData(string.Empty), Prioritet = prioritet, Pattern = string.Empty });
        }

        private void kopibtn_Click(object sender, EventArgs e)
        {
            var regel = FocusedRegel;
            if (regel == null)
            {
                return;
            }

            // The copy keeps the source's priority and is appended, so in Regler it sorts after
            // its source among rules of equal priority.
            AddRegel(new AlarmRegel { Navn = new CData(regel.Navn + Resources.SystemSettingsDlg_simpleButton9_Click__Kopi), Kommentar = new CData(regel.Kommentar), Prioritet = regel.Prioritet, Pattern = regel.Pattern });
        }

        private void sletbtn_Click(object sender, EventArgs e)
        {
            var regel = FocusedRegel;
            if (regel == null)
            {
                return;
            }

            // The second button is the default, so pressing Enter does not delete.
            if (Dialogs.QuestionBox(Resources.Skal_alarmen_slettes, Resources.SystemSettingsDlg_simpleButton11_Click_Slet___, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }

            _regler.Remove(regel);
            reglergc.RefreshDataSource();
            // After removal the grid focuses another row or none, and ShowRegel updates or clears
            // the fields to match.
            ShowRegel();
        }

        private void exportbtn_Click(object sender, EventArgs e)
        {
            if (exportdlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // One rule a line under the header "Prioritet;Navn;Regel".
            var sb = new StringBuilder();
            sb.AppendLine(Resources.Exporttofile_Prioritet_Navn_Regel);
            // Goes through Regler, so the file lists the rules in priority order.
            foreach (var regel in Regler)
            {
                // Values are written as they stand, with the name in its string form.
                sb.AppendLine($"{regel.Prioritet};{regel.Navn};{regel.Pattern}");
            }
            // Overwrites any existing file; Encoding.UTF8 makes WriteAllText write a byte-order
            // mark first.
            File.WriteAllText(exportdlg.FileName, sb.ToString(), Encoding.UTF8);
        }
    }
}
