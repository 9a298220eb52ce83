/*
 * Maintains one list of posting rules, loaded from the system settings and written back after each
 * change. The constructor loads the list, and ShowRules binds it to the grid in priority order.
 * ShowRule fills the editor fields and sets _current, which decides whether PostRegel updates that
 * rule or adds a new one. Any change goes first to _regler, then SaveRules serializes the whole
 * list into the chosen setting and saves the settings. ShowRules then rebinds the grid and
 * refocuses. Export and import use a semicolon-separated text file, and CreateRule and DisplayRule
 * let other code open a rule built from a bank line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Formel;
using BankAfstemning.Models;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Properties;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using KonvToolbox;
using KonvUiToolbox;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// Editor of the posting rules: automatic true edits the auto-posting rules
    /// (SystemSettings.BogforAutoRegler), false the posting rules (BogforRegler). A rule matches
    /// a bank line by its formula over the line's fields; the lowest priority that matches wins.
    /// Finance unit, account, voucher alias and text say where and how the line is posted; an
    /// empty field keeps the default. Every save, copy, delete and import writes the list to the
    /// system settings at once.
    /// </summary>
    public partial class KonteringUc : UserControl
    {
        /// <summary>
        /// Chosen once in the constructor; it decides which of the two settings RulesSetting reads
        /// and writes.
        /// </summary>
        private readonly bool _automatic;
        private List<BogfoerRegel> _regler = new List<BogfoerRegel>();

        /// <summary>
        /// The rule in the editor; null while a new rule is edited.
        /// </summary>
        private BogfoerRegel _current;

        public KonteringUc(bool automatic)
        {
            InitializeComponent();
            _automatic = automatic;
            // In the designer the control returns here, so it never reads SystemData or the saved
            // settings.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;
            CreateColumns();
            LoadRules();
            ShowRules(_regler.FirstOrDefault());
        }

        /// <summary>
        /// A new rule, not yet saved, for bank lines with the text of bt on the account's finance
        /// unit and account; it gets the next priority.
        /// </summary>
        public BogfoerRegel CreateRule(BankTransaction bt, ExternalAccount account)
        {
            var pattern = new List<string>();
            if (account != null)
            {
                // Each condition has the form [display name] = value. For example, finance unit
                // 12, account A and bank text Rent's give three conditions joined by And, with the
                // values 12, 'A' and 'Rent''s'. A null finance unit becomes 0.
                pattern.Add($"[{GetDisplayName(f => f.FinSelskabNr)}] = {account.FinSelskabNr.GetValueOrDefault()}");
                pattern.Add($"[{GetDisplayName(f => f.Art)}] = {Quote(account.Art)}");
            }
            if (bt != null)
            {
                pattern.Add($"[{GetDisplayName(f => f.Tekst)}] = {Quote(bt.Text)}");
            }

            // Only name, priority and formula are set, so every posting field stays empty and
            // keeps the default. The rule is not added to _regler until the user saves it.
            return new BogfoerRegel
            {
                Navn = new CData(bt?.Text ?? Resources.KonteringUc_simpleButton5_Click_Ny),
                Prioritet = NextPriority(),
                Pattern = string.Join(" And ", pattern)
            };
        }

        /// <summary>
        /// Shows the rule in the editor. A rule of the list (the same name, priority and formula)
        /// is focused in the grid; any other rule is shown as a new one, saved by Gem.
        /// </summary>
        public void DisplayRule(BogfoerRegel rule)
        {
            if (rule == null)
            {
                // This calls ShowRule and not ShowRules, so the grid is not rebound or refocused.
                ShowRule(_regler.FirstOrDefault());
                return;
            }

            // The match is by value, not by reference, because the caller may pass a separate
            // instance, such as one from CreateRule.
            var existing = _regler.Find(r => r.Prioritet == rule.Prioritet && r.Pattern == rule.Pattern && (string)r.Navn == (string)rule.Navn);
            if (existing != null)
            {
                ShowRules(existing);
                return;
            }

            regelgv.ClearSelection();
            ShowRule(rule);
            // ShowRule has just set _current to the rule. Clearing it afterwards makes Gem add the
            // rule as a new one instead of changing an existing one.
            _current = null;
        }

        private static string GetDisplayName(System.Linq.Expressions.Expression<Func<TransactionFormulaField, object>> property)
        {
            // Gives the display name of a formula field, the same name the formula dialog of
            // regeledt uses between brackets.
            return HelperReflectionExtensions.GetPropertyDisplayString(property);
        }

        private static string Quote(string text)
        {
            // Null becomes ''. Each single quote is doubled so it stays inside the quoted literal,
            // so ab'c becomes 'ab''c'.
            return "'" + (text ?? string.Empty).Replace("'", "''") + "'";
        }

        private int NextPriority()
        {
            // One more than the highest priority, not the count. With priorities 1, 3 and 7 the
            // next is 8; with an empty list it is 1. Nothing here prevents two rules from sharing
            // a priority.
            return _regler.Any() ? _regler.Max(r => r.Prioritet) + 1 : 1;
        }

        private void CreateColumns()
        {
            var cc = PersistentData.ColumnsCreator;
            regelgv.Columns.Clear();
            // The first argument names a BogfoerRegel property the column binds to, so it must
            // match the property name exactly.
            cc.OpretFelt(regelgv, "Prioritet", HelperReflectionExtensions.GetPropertyDisplayString<BogfoerRegel>(r => r.Prioritet), 60);
            cc.OpretFelt(regelgv, "Navn", HelperReflectionExtensions.GetPropertyDisplayString<BogfoerRegel>(r => r.Navn), 150);
            cc.OpretFelt(regelgv, "Pattern", HelperReflectionExtensions.GetPropertyDisplayString<BogfoerRegel>(r => r.Pattern), 250);
            cc.OpretFelt(regelgv, "Finselskabnr", HelperReflectionExtensions.GetPropertyDisplayString<BogfoerRegel>(r => r.Finselskabnr), 80);
            cc.OpretFelt(regelgv, "Art", HelperReflectionExtensions.GetPropertyDisplayString<BogfoerRegel>(r => r.Art), 80);
            cc.OpretFelt(regelgv, "BilagsAlias", HelperReflectionExtensions.GetPropertyDisplayString<BogfoerRegel>(r => r.BilagsAlias), 80);
            cc.OpretFelt(regelgv, "BogforTekst", HelperReflectionExtensions.GetPropertyDisplayString<BogfoerRegel>(r => r.BogforTekst), 150);
        }

        private string RulesSetting
        {
            get => _automatic ? SystemData.Instance.SystemSetting.BogforAutoRegler : SystemData.Instance.SystemSetting.BogforRegler;
            set
            {
                if (_automatic)
                    SystemData.Instance.SystemSetting.BogforAutoRegler = value;
                else
                    SystemData.Instance.SystemSetting.BogforRegler = value;
            }
        }

        private void LoadRules()
        {
            var xml = RulesSetting;
            // An empty setting, or a loader that returns null, leaves an empty list rather than
            // null, so later code can use _regler without checks.
            _regler = (string.IsNullOrEmpty(xml) ? null : SerializerHelper.LoadXmlString<List<BogfoerRegel>>(xml)) ?? new List<BogfoerRegel>();
        }

        private void SaveRules()
        {
            // The whole list is written each time, replacing the stored rules, and then all system
            // settings are saved.
            RulesSetting = _regler.SaveToXmlString();
            SystemData.Instance.SaveSettings(SystemData.Instance.SystemSetting);
        }

        /// <summary>
        /// Binds the rules in priority order and focuses and shows the given one.
        /// </summary>
        private void ShowRules(BogfoerRegel focus)
        {
            // The list is sorted again before each bind, so a changed priority moves the rule to
            // its new place.
            _regler = _regler.OrderBy(r => r.Prioritet).ToList();
            regelgc.DataSource = _regler;
            regelgv.RefreshData();
            // The index is the rule's position in the sorted list, which GetRowHandle turns into
            // the grid's row handle. A null rule, or one not in the list, leaves the grid focus
            // unchanged.
            var index = focus == null ? -1 : _regler.IndexOf(focus);
            if (index >= 0)
            {
                var handle = regelgv.GetRowHandle(index);
                regelgv.ClearSelection();
                regelgv.FocusedRowHandle = handle;
                regelgv.SelectRow(handle);
            }
            // Moving the focus may already show the rule through regelgv_FocusedRowChanged. This
            // call also clears the editor and _current when focus is null.
            ShowRule(focus);
        }

        private void ShowRule(BogfoerRegel rule)
        {
            _current = rule;
            navnedt.Text = rule?.Navn ?? string.Empty;
            prioritetedt.Text = rule == null ? string.Empty : rule.Prioritet.ToString();
            regeledt.Text = rule?.Pattern ?? string.Empty;
            finansenhededt.Text = rule?.Finselskabnr ?? string.Empty;
            kontoedt.Text = rule?.Art ?? string.Empty;
            bilagsaliasedt.Text = rule?.BilagsAlias ?? string.Empty;
            bogfortekstedt.Text = rule?.BogforTekst ?? string.Empty;
        }

        private static CData ToCData(string text)
        {
            // Only null or "" becomes null, so text of only spaces is kept as a value.
            return string.IsNullOrEmpty(text) ? null : new CData(text);
        }

        /// <summary>
        /// Name, priority and formula are needed; an empty finance unit is stored as none, so the
        /// posting keeps the account's own.
        /// </summary>
        private void PostRegel()
        {
            if (string.IsNullOrWhiteSpace(navnedt.Text) || !int.TryParse(prioritetedt.Text, out var prioritet) || string.IsNullOrWhiteSpace(regeledt.Text))
            {
                Dialogs.InformationBox(Resources.KonteringUc_PostRegel_Navn__Prioritet_og_Regel__skal_være_udfyldt);
                return;
            }

            // With _current set, the rule is changed in place in the list; otherwise a new rule is
            // created and added below.
            var rule = _current ?? new BogfoerRegel();
            rule.Navn = new CData(navnedt.Text);
            rule.Prioritet = prioritet;
            rule.Pattern = regeledt.Text;
            // Unlike the other posting fields, the finance unit is trimmed, and text of only
            // spaces counts as none.
            rule.Finselskabnr = string.IsNullOrWhiteSpace(finansenhededt.Text) ? null : finansenhededt.Text.Trim();
            rule.Art = ToCData(kontoedt.Text);
            rule.BilagsAlias = ToCData(bilagsaliasedt.Text);
            rule.BogforTekst = ToCData(bogfortekstedt.Text);
            if (_current == null)
                _regler.Add(rule);

            SaveRules();
            // Rebinding re-sorts by the new priority and focuses the saved rule.
            ShowRules(rule);
        }

        private void nybtn_Click(object sender, EventArgs e)
        {
            regelgv.ClearSelection();
            ShowRule(new BogfoerRegel { Navn = new CData(Resources.KonteringUc_simpleButton5_Click_Ny), Prioritet = NextPriority() });
            // As in DisplayRule, this clears _current after ShowRule, so Gem adds the rule instead
            // of overwriting one.
            _current = null;
            navnedt.Focus();
        }

        private void gembtn_Click(object sender, EventArgs e)
        {
            PostRegel();
        }

        private void kopibtn_Click(object sender, EventArgs e)
        {
            // There is nothing to copy while a new, unsaved rule is in the editor.
            if (_current == null) return;
            // The copy gets new CData values and the next priority. It is saved at once, so it
            // never replaces the rule it was copied from.
            var copy = new BogfoerRegel
            {
                Navn = new CData(_current.Navn + Resources.KonteringUc_simpleButton7_Click__Kopi),
                Prioritet = NextPriority(),
                Pattern = _current.Pattern,
                Finselskabnr = _current.Finselskabnr,
                Art = ToCData(_current.Art),
                BilagsAlias = ToCData(_current.BilagsAlias),
                BogforTekst = ToCData(_current.BogforTekst)
            };
            _regler.Add(copy);
            SaveRules();
            ShowRules(copy);
        }

        private void sletbtn_Click(object sender, EventArgs e)
        {
            if (_current == null) return;
            if (Dialogs.QuestionBox(string.Format(Resources.KonteringUc_simpleButton8_Click_Skal_reglen___0___slettes, (string)_current.Navn),
                    Resources.KonteringUc_simpleButton8_Click_Slet___) != DialogResult.Yes)
                return;

            // The rule is removed by the instance held in _current, which is the one shown from
            // the list.
            _regler.Remove(_current);
            SaveRules();
            ShowRules(_regler.FirstOrDefault());
        }

        private void regelgv_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // The editor follows the grid focus; if no rule is read from the focused row, the
            // editor is left as it is.
            if (regelgv.GetFocusedRowData(out BogfoerRegel rule))
                ShowRule(rule);
        }

        private void regeledt_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The dialog starts from the current formula. On OK only the editor text changes, and
            // nothing is stored until Gem.
            var dlg = new ComponentDlg(regeledt.Text, ColInfoHelper.GetColInfo<TransactionFormulaField>(true));
            if (dlg.ShowDialog() == DialogResult.OK)
                regeledt.Text = dlg.Expression;
        }

        /// <summary>
        /// One rule a line, its fields separated by ';' in the order of the header line.
        /// </summary>
        private void exportbtn_Click(object sender, EventArgs e)
        {
            using var dialog = new SaveFileDialog { DefaultExt = "csv", Filter = "csv|*.csv|" + Resources.Allfiles, RestoreDirectory = true };
            if (dialog.ShowDialog() != DialogResult.OK) return;

            var lines = new List<string> { Resources.KonteringUc_Exporttofile_Prioritet_Navn_Regel_Finansenhed_Konto_BilagsAlias_BogforTekst };
            // string.Join writes null fields as empty ones, which the import turns back into null.
            lines.AddRange(_regler.Select(r => string.Join(";", r.Prioritet, (string)r.Navn, r.Pattern, r.Finselskabnr, (string)r.Art, (string)r.BilagsAlias, (string)r.BogforTekst)));
            File.WriteAllLines(dialog.FileName, lines, Encoding.UTF8);
        }

        /// <summary>
        /// Reads a file written by the export. With rules already in the list, the user chooses to
        /// replace them (Yes), to add to them (No) or to stop (Cancel). Nothing is changed when a
        /// line cannot be read.
        /// </summary>
        private void importbtn_Click(object sender, EventArgs e)
        {
            using var dialog = new OpenFileDialog { DefaultExt = "csv", Filter = "csv|*.csv|" + Resources.Allfiles, CheckFileExists = true, RestoreDirectory = true };
            if (dialog.ShowDialog() != DialogResult.OK) return;

            string[] lines;
            try
            {
                lines = File.ReadAllLines(dialog.FileName, Encoding.UTF8);
            }
            catch (Exception)
            {
                Dialogs.ErrorBox(Resources.KonteringUc_ImportFromFile_Filen_kunne_ikke_åbnes, Resources.KonteringUc_ImportFromFile_Filindlæsningsfejl___);
                return;
            }

            var imported = new List<BogfoerRegel>();
            try
            {
                // The first line is taken as the header and skipped, and blank lines are ignored.
                foreach (var line in lines.Skip(1).Where(l => !string.IsNullOrWhiteSpace(l)))
                {
                    // Every field after the sixth is joined again with ';', so posting text that
                    // contains semicolons survives the round trip.
                    var fields = line.Split(';');
                    // The rules are parsed into a separate list, so a line with fewer than seven
                    // fields or a priority that is not a number stops the import before _regler is
                    // touched.
                    if (fields.Length < 7)
                        throw new FormatException(line);
                    imported.Add(new BogfoerRegel
                    {
                        Prioritet = int.Parse(fields[0]),
                        Navn = new CData(fields[1]),
                        Pattern = fields[2],
                        Finselskabnr = string.IsNullOrEmpty(fields[3]) ? null : fields[3],
                        Art = ToCData(fields[4]),
                        BilagsAlias = ToCData(fields[5]),
                        BogforTekst = ToCData(string.Join(";", fields.Skip(6)))
                    });
                }
            }
            catch (FormatException ex)
            {
                Dialogs.ErrorBox(ex.Message, Resources.KonteringUc_ImportFromFile_Filindlæsningsfejl___);
                return;
            }

            if (_regler.Any())
            {
                var answer = Dialogs.QuestionBox(Resources.KonteringUc_ImportFromFile_Skal_eksisternde_regler_slettes__,
                    Resources.KonteringUc_ImportFromFile_Overskriv___, MessageBoxButtons.YesNoCancel);
                if (answer == DialogResult.Cancel) return;
                // Yes clears the list before adding. No keeps the old rules and adds the imported
                // ones, even when their priorities are the same.
                if (answer == DialogResult.Yes) _regler.Clear();
            }

            _regler.AddRange(imported);
            SaveRules();
            ShowRules(_regler.FirstOrDefault());
        }
    }
}
