/*
 * Edits one SystemSettings object through a user control. The constructor fills the lists and
 * combo boxes from fixed tables, code lists, enum values and the experimental features.
 * ShowSettings then puts a settings object's values into them, and SaveSettings reads them back,
 * so ShowSettings should run first for the controls to start from stored values. The on/off
 * options go both ways by reflection, using the property names in Options. The version lock is
 * held in two fields between the two calls, and the event handlers keep the address-function
 * count, the date previews and the auto-logon confirmation current while the user edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.Properties;
using BankAfstemningUI.UiHelper;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using KonvBririZaToolbox.Kode;
using KonvToolbox;
using KonvUiToolbox;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// The general system settings: note types and texts, the default period, the manual bank
    /// files, report and control levels, the version lock, the on/off options, duplicate levels,
    /// address functions and experimental features. ShowSettings fills the fields from a
    /// SystemSettings and SaveSettings writes them back into one; saving to the database is the
    /// caller's.
    /// </summary>
    public partial class GenerelSettingsUc : UserControl
    {
        /// <summary>
        /// The on/off settings of SystemSettings, with their texts.
        /// </summary>
        private static readonly (string Property, string Caption)[] Options =
        {
            (nameof(SystemSettings.DividedApproval), "Delt godkendelse"),
            (nameof(SystemSettings.AcceptReconUpdate), "Godkend ændringer af afstemninger"),
            (nameof(SystemSettings.AllowChangeAfstem), "Tillad ændring af afstemninger"),
            (nameof(SystemSettings.AfstemReport), "Dan afstemningsrapport"),
            (nameof(SystemSettings.AfstemBogfores), "Afstemningen bogføres"),
            (nameof(SystemSettings.AfstemReportBogfor), "Bogfør afstemningsrapporten"),
            (nameof(SystemSettings.AfstemReportBogforBankSaldo), "Bogfør afstemningsrapporten med banksaldo"),
            (nameof(SystemSettings.AfstemReportBogforTilDato), "Bogfør afstemningsrapporten på til-datoen"),
            (nameof(SystemSettings.CheckGamleBankPoster), "Kontroller gamle bankposter"),
            (nameof(SystemSettings.CheckGamlePoster), "Kontroller gamle poster"),
            (nameof(SystemSettings.CheckGamleFinansPoster), "Kontroller gamle finansposter"),
            (nameof(SystemSettings.VisAltidTidligerePoster), "Vis altid tidligere poster"),
            (nameof(SystemSettings.MedtagerPosterudenforPeriode), "Medtag poster uden for perioden"),
            (nameof(SystemSettings.TilbageforSkalINul), "Tilbageførsler skal gå i nul"),
            (nameof(SystemSettings.TilbageforAutoAfstem), "Afstem tilbageførsler automatisk"),
            (nameof(SystemSettings.ReserveredePoster), "Udelad reserverede poster"),
            (nameof(SystemSettings.KorrigerForReserveredePoster), "Korriger saldo for reserverede poster"),
            (nameof(SystemSettings.BenytKontoSaldo), "Benyt bankens kontosaldo"),
            (nameof(SystemSettings.BenytKontoNavn), "Benyt kontonavn"),
            (nameof(SystemSettings.TilladBrugerKontoAnsvar), "Tillad brugere at ændre kontoansvar"),
            (nameof(SystemSettings.TilladBrugerKontoTags), "Tillad brugere at ændre kontotags"),
            (nameof(SystemSettings.AutoLogin), "Autologon"),
            (nameof(SystemSettings.GemPaaLikvidKonto), "Gem noter på likvidkontoen"),
            (nameof(SystemSettings.GemPaaFinansenhed), "Gem noter på finansenheden"),
            (nameof(SystemSettings.GemPaaEjendom), "Gem noter på ejendommen"),
            (nameof(SystemSettings.AddAccountComments), "Tilføj kontokommentarer"),
            (nameof(SystemSettings.ColorReportHeader), "Farvet rapporthoved"),
            (nameof(SystemSettings.AutoHeightReport), "Automatisk rækkehøjde i rapporten"),
            (nameof(SystemSettings.SyncAccountsOnStart), "Synkroniser konti ved opstart"),
            (nameof(SystemSettings.AktivateBankSyncOnStartup), "Aktiver banksynkronisering ved opstart"),
            (nameof(SystemSettings.SmartFetch), "Intelligent hentning"),
            (nameof(SystemSettings.HandleDoubleTransactions), "Håndter dubletter"),
            (nameof(SystemSettings.CommentDoubles), "Kommenter dubletter"),
        };

        /// <summary>
        /// Lock state and password as last loaded or changed by versionbtn_Click; a lock change
        /// reaches the settings object only when SaveSettings copies these fields.
        /// </summary>
        private bool _versionLock;
        private string _versionLockPassword;

        public GenerelSettingsUc()
        {
            InitializeComponent();

            // In design mode the constructor stops after the designer's layout, so every list and
            // combo box is left empty.
            if (DesignMode)
            {
                return;
            }

            // Each item's value is the property name, which ShowSettings and SaveSettings look up
            // by reflection; the order of Options is the order shown.
            foreach (var option in Options)
            {
                indstillingerlst.Items.Add(new CheckedListBoxItem(option.Property, option.Caption));
            }

            // Both note-type boxes get the same code list, with the code id as the item value that
            // SaveSettings converts to int.
            AddKoder(notetypecbe, BoligKoder.NoteTypeKoder);
            AddKoder(likvidnotetypecbe, BoligKoder.NoteTypeKoder);

            foreach (AutoafstemMetode metode in Enum.GetValues(typeof(AutoafstemMetode)))
            {
                // The item value is the enum's int, so the combo selects by number and
                // SaveSettings reads the number back.
                afstemmetodecbe.Properties.Items.Add(new ImageComboBoxItem(StringEnum.GetStringValue(metode), (int)metode));
            }

            // Backup handling of the manual files is stored as 0, 1 or 2 in
            // DokBackupTypeManualFiles.
            backuptypecbe.Properties.Items.Add(new ImageComboBoxItem("Omdøb med LCK_", 0));
            backuptypecbe.Properties.Items.Add(new ImageComboBoxItem("Flyt til backupmappe", 1));
            backuptypecbe.Properties.Items.Add(new ImageComboBoxItem("Slet", 2));

            // The rename style is stored as the pattern string itself; the first item stores an
            // empty string, which ShowSettings also uses for a null setting.
            renamecbe.Properties.Items.Add(new ImageComboBoxItem(Resources.UserSettingsUc_SetKladdehoveder_ingen, string.Empty));
            renamecbe.Properties.Items.Add(new ImageComboBoxItem(Resources.GenerelSettingsUc_FillRename_Foranstil_datotid, "{dt}_"));
            renamecbe.Properties.Items.Add(new ImageComboBoxItem(Resources.GenerelSettingsUc_FillRename_efterstil_datotid, "_{dt}"));

            // Orientation is stored as 0 or 1 in PrintOrientation.
            printorientationcbe.Properties.Items.Add(new ImageComboBoxItem("Liggende", 0));
            printorientationcbe.Properties.Items.Add(new ImageComboBoxItem("Stående", 1));

            // 0 turns a control off, 1 warns and 2 stops the approval with an error.
            foreach (var cbe in new[] { synccontrolcbe, saldocontrolcbe })
            {
                cbe.Properties.Items.Add(new ImageComboBoxItem(Resources.EnumDisplayNames_Ingen, 0));
                cbe.Properties.Items.Add(new ImageComboBoxItem(Resources.EnumDisplayNames_Warning, 1));
                cbe.Properties.Items.Add(new ImageComboBoxItem(Resources.EnumDisplayNames_Error, 2));
            }

            foreach (DubletLevel level in Enum.GetValues(typeof(DubletLevel)))
            {
                // The marking levels are those with a display text of their own.
                var text = Resources.ResourceManager.GetString("EnumDisplayNames_" + StringEnum.GetStringValue(level));
                if (level == DubletLevel.None || text == null)
                    continue;
                // The same levels fill both lists, so auto and manual marking offer the same
                // choices; a level left out here can't be checked, and SaveSettings does not write
                // it back.
                autodubletlst.Items.Add(new CheckedListBoxItem(level, text));
                manueldubletlst.Items.Add(new CheckedListBoxItem(level, text));
            }

            // Only visible codes are listed, and a null code list leaves the list empty; a stored
            // address function whose code is not listed is dropped when SaveSettings rebuilds the
            // list from checked items.
            foreach (var kode in (BoligKoder.AdresseFunktionsKoder ?? new List<Kode>()).Where(k => k.Synlig))
            {
                adrfunklst.Items.Add(new CheckedListBoxItem(kode.KodeId, kode.KodeTekst));
            }

            foreach (var feature in ExperimentalFeatures.Instance.FeatureList)
            {
                // The item value is the shared feature object itself; the caption is the resource
                // named after the feature, or the feature type's text when no such resource
                // exists.
                eksperimentlst.Items.Add(new CheckedListBoxItem(feature, Resources.ResourceManager.GetString(feature.Name) ?? feature.ExperimentalType.ToString()));
            }

            browserlbl.Text = Resources.GenerelSettingsUc_ShowDefaultBrowserIcon_Bemærk__Nogle_banker_ikke_vil_virke_korrekt__hvis_du_bruger_Internet_Explorer;
            browserbtn.Text = Resources.StandardBrowserHandling_StartAppSelection_Skift_standard_webbrowser_i_Windows_indstillinger;
        }

        private static void AddKoder(ImageComboBoxEdit cbe, List<Kode> koder)
        {
            // A null code list leaves the combo box empty instead of failing.
            foreach (var kode in koder ?? new List<Kode>())
            {
                cbe.Properties.Items.Add(new ImageComboBoxItem(kode.KodeTekst, kode.KodeId));
            }
        }

        public void ShowSettings(SystemSettings settings)
        {
            // Combo boxes select by comparing EditValue with the item values added in the
            // constructor.
            notetypecbe.EditValue = settings.NoteType;
            likvidnotetypecbe.EditValue = settings.LikvidNoteType;
            afstemtekstedt.Text = settings.AfstemTekst;
            tilbagefortekstedt.Text = settings.TilbageforTekst;
            ikkeafstemtekstedt.Text = settings.IkkeAfstemTekst;
            accepttekstedt.Text = settings.AcceptText;
            bilagsaliasedt.Text = settings.BilagsAlias;
            bilagsautoaliasedt.Text = settings.BilagsAutoAlias;
            standardmailedt.Text = settings.StandardMail;
            afstemmetodecbe.EditValue = settings.AfstemMetode;
            afstemmetodedataedt.Text = settings.AfstemMetodeData;

            fradatoedt.Text = settings.FraDatoTekst;
            basedatoedt.Text = settings.BaseDatoTekst;
            tildatoedt.Text = settings.TilDatoTekst;

            manualpathedt.Text = settings.PathToManualFiles;
            backuptypecbe.EditValue = settings.DokBackupTypeManualFiles;
            backuppathedt.Text = settings.PathToBackupManualFiles;
            // A null rename style is shown as the empty-string item, so SaveSettings then writes
            // back an empty string rather than null.
            renamecbe.EditValue = settings.RenameStyleBackupManualFiles ?? string.Empty;

            printorientationcbe.EditValue = settings.PrintOrientation;
            printmarginedt.Text = settings.PrintMargin.ToString();
            reportlogoedt.Text = settings.ReportLogo;
            synccontrolcbe.EditValue = settings.SyncControlLevel;
            saldocontrolcbe.EditValue = settings.SaldoControlLevel;

            // These are kept in fields rather than in a control, so versionbtn_Click can check the
            // password against them and SaveSettings can write both back.
            _versionLock = settings.VersionLock;
            _versionLockPassword = settings.VersionLockPassword;
            SetVersionButtonText();

            foreach (CheckedListBoxItem item in indstillingerlst.Items)
            {
                // Each Options name must be a bool property of SystemSettings with a getter and
                // setter: GetValue's result is unboxed to bool here, and SaveSettings calls
                // SetValue with the same name.
                item.CheckState = (bool)typeof(SystemSettings).GetProperty((string)item.Value).GetValue(settings) ? CheckState.Checked : CheckState.Unchecked;
            }

            // The stored lists are boxed to object so CheckValues can compare them with the item
            // values; a null list unchecks every item.
            CheckValues(autodubletlst, settings.AutoMarkLevels?.Cast<object>());
            CheckValues(manueldubletlst, settings.ManuelMarkLevels?.Cast<object>());
            CheckValues(adrfunklst, settings.AdressFunctions?.Cast<object>());
            // Refreshes the count label so it matches the address functions just checked.
            ShowSelectInfo();

            foreach (CheckedListBoxItem item in eksperimentlst.Items)
            {
                // The experimental checks come from the current Active flags of the shared
                // features, not from this settings object.
                item.CheckState = ((ExperimentalFeature)item.Value).Active ? CheckState.Checked : CheckState.Unchecked;
            }
        }

        public void SaveSettings(SystemSettings settings)
        {
            // An empty combo box gives a null EditValue, which is saved as 0; for example, with no
            // note type chosen, NoteType is stored as 0.
            settings.NoteType = Convert.ToInt32(notetypecbe.EditValue ?? 0);
            settings.LikvidNoteType = Convert.ToInt32(likvidnotetypecbe.EditValue ?? 0);
            settings.AfstemTekst = afstemtekstedt.Text;
            settings.TilbageforTekst = tilbagefortekstedt.Text;
            settings.IkkeAfstemTekst = ikkeafstemtekstedt.Text;
            settings.AcceptText = accepttekstedt.Text;
            settings.BilagsAlias = bilagsaliasedt.Text;
            settings.BilagsAutoAlias = bilagsautoaliasedt.Text;
            settings.StandardMail = standardmailedt.Text;
            settings.AfstemMetode = Convert.ToInt32(afstemmetodecbe.EditValue ?? 0);
            settings.AfstemMetodeData = afstemmetodedataedt.Text;

            settings.FraDatoTekst = fradatoedt.Text;
            settings.BaseDatoTekst = basedatoedt.Text;
            settings.TilDatoTekst = tildatoedt.Text;

            settings.PathToManualFiles = manualpathedt.Text;
            settings.DokBackupTypeManualFiles = Convert.ToInt32(backuptypecbe.EditValue ?? 0);
            settings.PathToBackupManualFiles = backuppathedt.Text;
            // The item values are strings, so the cast gives the pattern, an empty string for the
            // first item, or null when nothing is selected.
            settings.RenameStyleBackupManualFiles = (string)renamecbe.EditValue;

            settings.PrintOrientation = Convert.ToInt32(printorientationcbe.EditValue ?? 0);
            // A margin that is not a number keeps the one stored.
            if (int.TryParse(printmarginedt.Text, out var margin))
            {
                settings.PrintMargin = margin;
            }
            settings.ReportLogo = reportlogoedt.Text;
            settings.SyncControlLevel = Convert.ToInt32(synccontrolcbe.EditValue ?? 0);
            settings.SaldoControlLevel = Convert.ToInt32(saldocontrolcbe.EditValue ?? 0);

            settings.VersionLock = _versionLock;
            settings.VersionLockPassword = _versionLockPassword;

            // Every option is written: a checked item is saved as true and any other state,
            // including indeterminate, as false.
            foreach (CheckedListBoxItem item in indstillingerlst.Items)
            {
                typeof(SystemSettings).GetProperty((string)item.Value).SetValue(settings, item.CheckState == CheckState.Checked);
            }

            // Only checked items are written, so a stored value with no item in the list is
            // removed; each list is rebuilt as a new List.
            settings.AutoMarkLevels = autodubletlst.Items.GetCheckedValues().Cast<DubletLevel>().ToList();
            settings.ManuelMarkLevels = manueldubletlst.Items.GetCheckedValues().Cast<DubletLevel>().ToList();
            settings.AdressFunctions = adrfunklst.Items.GetCheckedValues().Cast<int>().ToList();

            // Active is set on the features held by ExperimentalFeatures.Instance, so the shared
            // objects change at once, whether or not the caller goes on to store the settings.
            foreach (CheckedListBoxItem item in eksperimentlst.Items)
            {
                ((ExperimentalFeature)item.Value).Active = item.CheckState == CheckState.Checked;
            }
            // SaveString is read after the loop so that it reflects the flags just set.
            settings.ExperimentalFeatureString = ExperimentalFeatures.Instance.SaveString;
        }

        private static void CheckValues(CheckedListBoxControl list, IEnumerable<object> values)
        {
            // Matching uses Equals on boxed values, so a stored value checks an item only when
            // both its type and value match the item's value, for example DubletLevel against
            // DubletLevel or int against int.
            var chosen = values?.ToList() ?? new List<object>();
            foreach (CheckedListBoxItem item in list.Items)
            {
                item.CheckState = chosen.Contains(item.Value) ? CheckState.Checked : CheckState.Unchecked;
            }
        }

        private void indstillingerlst_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            var item = indstillingerlst.Items[e.Index];
            // Turning auto-logon on is confirmed; No turns it off again. Checks set from code raise
            // no ItemCheck.
            if ((string)item.Value != nameof(SystemSettings.AutoLogin) || e.State != CheckState.Checked)
            {
                return;
            }

            // No is the default button, so pressing Enter declines and the option is unchecked
            // again.
            if (Dialogs.QuestionBox(Resources.GenerelSettingsUc_autologinchk_CheckedChanged_, Resources.GenerelSettingsUc_autologinchk_CheckedChanged_Autologon, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                item.CheckState = CheckState.Unchecked;
            }
        }

        private void ShowSelectInfo()
        {
            // Counts the items checked at the time of the call; with none checked the label shows
            // the none text, and with three it shows the count text formatted with 3.
            var count = adrfunklst.Items.GetCheckedValues().Count;
            adrfunkinfolbl.Text = count == 0 ? Resources.GenerelSettingsUc_ShowSelectInfo_ingen_valgt : string.Format(Resources.GenerelSettingsUc_ShowSelectInfo__0__valgt, count);
        }

        private void adrfunklst_ItemCheck(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            ShowSelectInfo();
        }

        /// <summary>
        /// Shows the date that a formula gives today, or that it is not a valid formula.
        /// </summary>
        internal static void SetDatoLabel(TextEdit edit, LabelControl label)
        {
            // The label is cleared first, so an empty formula shows nothing rather than the last
            // result.
            label.Text = string.Empty;
            if (string.IsNullOrWhiteSpace(edit.Text))
            {
                return;
            }

            try
            {
                // A result of DateTime.MinValue and any exception both count as an invalid
                // formula; a valid formula shows the computed date in short date format.
                var date = new DateFunctionsCore.DateFunctions().ValidateDateCommandStr(edit.Text);
                label.Text = date > DateTime.MinValue
                    ? string.Format(Resources.GenerelSettingsUc_SetDatoLabel__0__beregnet_ud_fra_dagsdato, date.ToShortDateString())
                    : Resources.GenerelSettingsUc_SetDatoLabel__ikke_gyldig_datoformel_;
            }
            catch (Exception)
            {
                label.Text = Resources.GenerelSettingsUc_SetDatoLabel__ikke_gyldig_datoformel_;
            }
        }

        /// <summary>
        /// Each date field previews its own formula in its own label as the text changes.
        /// </summary>
        private void fradatoedt_EditValueChanged(object sender, EventArgs e)
        {
            SetDatoLabel(fradatoedt, fradatoinfolbl);
        }

        private void basedatoedt_EditValueChanged(object sender, EventArgs e)
        {
            SetDatoLabel(basedatoedt, basedatoinfolbl);
        }

        private void tildatoedt_EditValueChanged(object sender, EventArgs e)
        {
            SetDatoLabel(tildatoedt, tildatoinfolbl);
        }

        private void SetVersionButtonText()
        {
            // The text depends only on _versionLock, so it is refreshed after every change to the
            // lock and after ShowSettings.
            versionbtn.Text = _versionLock ? Resources.GenerelSettingsUc_SetVersionButtonText_Tillad_versionsopdatering : Resources.GenerelSettingsUc_SetVersionButtonText_Spaer_versionsopdatering;
        }

        /// <summary>
        /// Locking asks for the password that unlocks again; unlocking asks for it and refuses a
        /// wrong one.
        /// </summary>
        private void versionbtn_Click(object sender, EventArgs e)
        {
            // Starts as an empty string and is filled by the input dialog through ref; cancelling
            // either dialog returns with the lock state unchanged.
            object password = string.Empty;
            if (!_versionLock)
            {
                if (!InputQuery.Execute(Resources.GenerelSettingsUc_ValidatePassWord_Indtast_password, Resources.GenerelSettingsUc_ValidatePassWord_Password, InputQuery.FieldDataType.String, ref password))
                    return;
                _versionLock = true;
                // Whatever text is entered, including an empty one, becomes the unlock password.
                _versionLockPassword = password?.ToString();
            }
            else
            {
                if (!InputQuery.Execute(Resources.GenerelSettingsUc_ValidatePassWord_Indtast_password, Resources.GenerelSettingsUc_UnLockVersion_Adgangskode____, InputQuery.FieldDataType.String, ref password))
                    return;
                // Null and empty compare equal, so a lock stored with no password opens with an
                // empty entry; a wrong entry leaves the lock on.
                if ((password?.ToString() ?? string.Empty) != (_versionLockPassword ?? string.Empty))
                {
                    Dialogs.ErrorBox(Resources.GenerelSettingsUc_UnLockVersion_Forkert_adgangskode, Resources.GenerelSettingsUc_ValidatePassWord_Password);
                    return;
                }
                _versionLock = false;
            }
            SetVersionButtonText();
        }

        private void reportlogoedt_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Only a confirmed choice replaces the logo path; cancelling keeps the current text.
            if (logodlg.ShowDialog() == DialogResult.OK)
            {
                reportlogoedt.Text = logodlg.FileName;
            }
        }

        private void browserbtn_Click(object sender, EventArgs e)
        {
            try
            {
                // The ms-settings URI opens the Windows default apps page; any failure is shown in
                // an error box with the button's text as caption instead of being thrown.
                ProcessStarter.Start("ms-settings:defaultapps");
            }
            catch (Exception ex)
            {
                Dialogs.ErrorBox(ex.Message, browserbtn.Text);
            }
        }
    }
}
