/*
 * Fills an editor from the shared SystemData.Instance.UserSettings object and writes the editor
 * back into that same object. The constructor fills every choice list first (skins, languages,
 * backup modes, journals read from the database, rename patterns, option check boxes) and only
 * then calls ShowSettings, so each stored value finds a matching item. ShowSettings and
 * SaveSettings mirror each other field by field, and both reach the on/off options by reflection
 * on the property names in Options. The _showing flag mutes the skin and language change handlers
 * while ShowSettings fills the fields, so only the user's own edits trigger them.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemningUI.Properties;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Controls;
using KonvUiToolbox;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// Editor of the active user's settings (SystemData.Instance.UserSettings): layout, language,
    /// journal, date formulas, document backup and the on/off options. Save writes the fields into
    /// the settings and raises OnSaveSettings, whose handler stores and applies them; Cancel shows
    /// the stored settings again and raises OnCancelSettings. As a dialog both also close the form.
    /// </summary>
    public partial class UserSettingsUc : UserControl
    {
        /// <summary>
        /// The on/off settings of UserSettingsClass, with their texts.
        /// </summary>
        private static readonly (string Property, string Caption)[] Options =
        {
            (nameof(UserSettingsClass.AutoSelectAccount), "Find nye poster automatisk ved kontovalg"),
            (nameof(UserSettingsClass.AutoSelectRapAccount), "Vis rapport automatisk ved kontovalg"),
            (nameof(UserSettingsClass.AutoOnDateChanged), "Opdater automatisk ved ændret dato"),
            (nameof(UserSettingsClass.DateSync), "Synkroniser datoer"),
            (nameof(UserSettingsClass.SkjulAfstemte), "Skjul afstemte poster"),
            (nameof(UserSettingsClass.ValidatePrimo), "Kontroller primosaldo"),
            (nameof(UserSettingsClass.ValidatePrior), "Kontroller tidligere poster"),
            (nameof(UserSettingsClass.ValidateUltimo), "Kontroller ultimosaldo"),
            (nameof(UserSettingsClass.DankladdelinIEn), "Dan kladdelinje og modpost i én linje"),
            (nameof(UserSettingsClass.VisBolig), "Vis boligen efter bogføring"),
            (nameof(UserSettingsClass.EkstraDataAsNote), "Gem ekstra data som note"),
            (nameof(UserSettingsClass.BankaccountFirst), "Match kun kontonumre med regex-udtryk"),
            (nameof(UserSettingsClass.IngenValgte), "Vælg ingen regnskabskonto i listen"),
            (nameof(UserSettingsClass.GodkendUdenNote), "Godkend uden note"),
            (nameof(UserSettingsClass.VisDubletKnap), "Vis knappen til dubletkandidater"),
            (nameof(UserSettingsClass.VisAltidDubletMatch), "Vis altid dubletkandidater"),
            (nameof(UserSettingsClass.VisValgCheckBox), "Vis afkrydsningsfelt til valg af linjer"),
            (nameof(UserSettingsClass.ValgtVedLinjeKlik), "Nulstil valg ved klik på en linje"),
            (nameof(UserSettingsClass.VerticalLayout), "Lodret layout"),
            (nameof(UserSettingsClass.AutoSaveLayout), "Gem layout automatisk"),
            (nameof(UserSettingsClass.AutoShowSearch), "Vis søgepanelet automatisk"),
            (nameof(UserSettingsClass.ShowContacts), "Vis kontakter"),
            (nameof(UserSettingsClass.ShowTags), "Vis tags"),
            (nameof(UserSettingsClass.ShowFaq), "Vis FAQ"),
            (nameof(UserSettingsClass.ShowDetails), "Vis detaljer med bilag i rapporten"),
            (nameof(UserSettingsClass.VisKontoStatistik), "Vis kontostatistik"),
            (nameof(UserSettingsClass.UseInternalBrowser), "Åbn dokumenter i den interne browser"),
            (nameof(UserSettingsClass.NotifyOnNewVesion), "Advar om nye versioner"),
        };

        /// <summary>
        /// The skins offered; another name can be typed.
        /// </summary>
        private static readonly string[] Layouts = { "Basic", "Office 2019 Colorful", "The Bezier", "WXI", "WXI Compact", "Summer 2008" };

        /// <summary>
        /// When true, Save and Cancel also close the containing form after raising their event;
        /// otherwise the control stays open.
        /// </summary>
        private readonly bool _asDialog;

        /// <summary>
        /// True while the fields are filled from the settings, so that filling them is not taken
        /// for the user's choice.
        /// </summary>
        private bool _showing;

        /// <summary>
        /// The lists are filled before ShowSettings runs, because setting EditValue to a value that
        /// has no item would leave the editor showing nothing useful.
        /// </summary>
        public UserSettingsUc(bool asDialog)
        {
            InitializeComponent();
            _asDialog = asDialog;

            if (DesignMode)
            {
                return;
            }

            layoutcbe.Properties.Items.AddRange(Layouts);
            foreach (var language in SystemSettings.Languages)
            {
                // Each item shows the language's Value and stores its Key, so sprogcbe.EditValue
                // and settings.Language both hold the key.
                sprogcbe.Properties.Items.Add(new ImageComboBoxItem(language.Value, language.Key));
            }

            // The item values 0, 1 and 2 are what is stored as DokBackupType, and a stored null is
            // shown as 0 through GetValueOrDefault.
            dokbackupcbe.Properties.Items.Add(new ImageComboBoxItem(Resources.UserSettingsUc_SetKladdehoveder_ingen, 0));
            dokbackupcbe.Properties.Items.Add(new ImageComboBoxItem("Flyt til backupmappe", 1));
            dokbackupcbe.Properties.Items.Add(new ImageComboBoxItem("Slet", 2));
            // This queries the database, so the connection string must reach a working database
            // when the control is built; an open or query error is not caught here and leaves the
            // constructor.
            SetKladdehoveder();

            foreach (var option in Options)
            {
                // The item value is the property name, which ShowSettings and SaveSettings pass to
                // reflection, so every entry in Options must name a bool property of
                // UserSettingsClass.
                optionslst.Items.Add(new CheckedListBoxItem(option.Property, option.Caption));
            }

            ShowSettings();
        }

        /// <summary>
        /// Empty default handlers let Save and Cancel raise the events without a null check; the
        /// control is passed as both sender and argument.
        /// </summary>
        public EventHandler<UserSettingsUc> OnSaveSettings { get; set; } = (a, b) => { };

        public EventHandler<UserSettingsUc> OnCancelSettings { get; set; } = (a, b) => { };

        /// <summary>
        /// The chosen layout (skin).
        /// </summary>
        public string LayoutName
        {
            get { return layoutcbe.Text; }
            set { layoutcbe.EditValue = value; }
        }

        /// <summary>
        /// The journal that postings go to; 0 when none is chosen.
        /// </summary>
        public int Kladdehovedid
        {
            // A null EditValue, meaning no item is chosen, reads as 0, the same value as the empty
            // item.
            get { return Convert.ToInt32(kladdecbe.EditValue ?? 0); }
            set { kladdecbe.EditValue = value; }
        }

        public string FraDato
        {
            get { return fradatoedt.Text; }
            set { fradatoedt.Text = value; }
        }

        public string TilDato
        {
            get { return tildatoedt.Text; }
            set { tildatoedt.Text = value; }
        }

        public string FraDatoStat
        {
            get { return fradatostatedt.Text; }
            set { fradatostatedt.Text = value; }
        }

        public string TilDatoStat
        {
            get { return tildatostatedt.Text; }
            set { tildatostatedt.Text = value; }
        }

        /// <summary>
        /// The journals that are no template and belong to the user or to nobody, as the journal
        /// suggested at start-up; the empty first item leaves the journal unset.
        /// </summary>
        private void SetKladdehoveder()
        {
            // Value 0 matches Kladdehovedid 0, which SaveSettings stores as null.
            kladdecbe.Properties.Items.Add(new ImageComboBoxItem(Resources.UserSettingsUc_SetKladdehoveder_ingen, 0));

            using (var conn = new SqlConnection(SystemData.Instance.ValdafenDb.Connectionstring))
            using (var cmd = new SqlCommand("select KladdeHovedId, KladdeNavn from Kladdehoved (NOLOCK) where SkabelonJN = 'N' and COALESCE(EjetAf, @bruger) = @bruger order by KladdeHovedId", conn))
            {
                // COALESCE keeps rows whose EjetAf is null or equal to the user's initials: for
                // user AB, a row owned by nobody becomes AB and is kept, while a row owned by CD
                // is dropped. Without an active user the parameter is an empty string.
                cmd.Parameters.AddWithValue("@bruger", SystemData.Instance.ActiveUser?.UserInit ?? string.Empty);
                conn.Open();
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var id = Convert.ToInt32(reader["KladdeHovedId"]);
                        // The text joins id and name, for example 12 and Bank give "12 Bank",
                        // while the value is the bare id that Kladdehovedid reads.
                        kladdecbe.Properties.Items.Add(new ImageComboBoxItem($"{id} {reader["KladdeNavn"]}", id));
                    }
                }
            }

            // The empty-string value matches ShowSettings, which shows a null RenameStyle as an
            // empty string, and SaveSettings, which writes the empty string back.
            renamecbe.Properties.Items.Add(new ImageComboBoxItem(Resources.UserSettingsUc_SetKladdehoveder_ingen, string.Empty));
            renamecbe.Properties.Items.Add(new ImageComboBoxItem(Resources.UserSettingsUc_SetKladdehoveder_Foranstil_Posteringstekst, "{t}_"));
            renamecbe.Properties.Items.Add(new ImageComboBoxItem(Resources.UserSettingsUc_SetKladdehoveder_Efterstil_Posteringstekst, "_{t}"));
            renamecbe.Properties.Items.Add(new ImageComboBoxItem(Resources.UserSettingsUc_SetKladdehoveder_Foranstil_Finansenhed_Konto, "{f}-{k}_"));
            renamecbe.Properties.Items.Add(new ImageComboBoxItem(Resources.UserSettingsUc_SetKladdehoveder_Efterstil_Finansenhed_Konto_, "_{f}-{k}"));
        }

        private void ShowSettings()
        {
            var settings = SystemData.Instance.UserSettings;
            // The flag is set before the try and cleared in finally, so an exception while filling
            // the fields cannot leave the change handlers muted.
            _showing = true;
            try
            {
                LayoutName = settings.Layout;
                sprogcbe.EditValue = settings.Language;
                // A stored null journal is shown as 0, which selects the empty item.
                Kladdehovedid = settings.KladdehovedId.GetValueOrDefault();
                maxsogedt.Text = settings.MaxAntalSearch.ToString();
                FraDato = settings.FraDato;
                TilDato = settings.TilDato;
                FraDatoStat = settings.FraDatoStat;
                TilDatoStat = settings.TilDatoStat;
                dokbackupcbe.EditValue = settings.DokBackupType.GetValueOrDefault();
                dokbackuppathedt.Text = settings.DokBackupPath;
                renamecbe.EditValue = settings.RenameStyle ?? string.Empty;
                dokpathedt.Text = settings.DokPath;

                foreach (CheckedListBoxItem item in optionslst.Items)
                {
                    // The stored bool of the property named by the item value sets the check
                    // state, so the list matches the settings object.
                    item.CheckState = (bool)typeof(UserSettingsClass).GetProperty((string)item.Value).GetValue(settings) ? CheckState.Checked : CheckState.Unchecked;
                }
            }
            finally
            {
                _showing = false;
            }
        }

        private void SaveSettings()
        {
            var settings = SystemData.Instance.UserSettings;
            settings.Layout = LayoutName;
            // If no language item is chosen, the stored language is kept rather than set to null.
            settings.Language = (string)sprogcbe.EditValue ?? settings.Language;
            // 0 turns back into null, the opposite of GetValueOrDefault in ShowSettings.
            settings.KladdehovedId = Kladdehovedid == 0 ? (int?)null : Kladdehovedid;
            // A count that is not a number keeps the one stored.
            if (int.TryParse(maxsogedt.Text, out var maxAntal))
            {
                settings.MaxAntalSearch = maxAntal;
            }
            settings.FraDato = FraDato;
            settings.TilDato = TilDato;
            settings.FraDatoStat = FraDatoStat;
            settings.TilDatoStat = TilDatoStat;
            // If no backup item is chosen, 0 is stored.
            settings.DokBackupType = Convert.ToInt32(dokbackupcbe.EditValue ?? 0);
            settings.DokBackupPath = dokbackuppathedt.Text;
            settings.RenameStyle = (string)renamecbe.EditValue ?? string.Empty;
            settings.DokPath = dokpathedt.Text;

            foreach (CheckedListBoxItem item in optionslst.Items)
            {
                // Only a Checked item writes true; any other state, including Indeterminate,
                // writes false.
                typeof(UserSettingsClass).GetProperty((string)item.Value).SetValue(settings, item.CheckState == CheckState.Checked);
            }
        }

        private void savebtn_Click(object sender, EventArgs e)
        {
            // The fields are written into the settings before the event is raised, so the handler
            // sees the new values.
            SaveSettings();
            OnSaveSettings(this, this);
            if (_asDialog)
            {
                // FindForm returns null when the control is not on a form, and the
                // null-conditional call then skips closing.
                FindForm()?.Close();
            }
        }

        private void cancelbtn_Click(object sender, EventArgs e)
        {
            // The fields are refilled from the settings object, which discards unsaved edits
            // before the handler runs.
            ShowSettings();
            OnCancelSettings(this, this);
            if (_asDialog)
            {
                FindForm()?.Close();
            }
        }

        /// <summary>
        /// A chosen layout is shown at once; Cancel puts the stored one back.
        /// </summary>
        private void layoutcbe_EditValueChanged(object sender, EventArgs e)
        {
            // Blank text is skipped so that clearing the box does not set an empty skin name.
            if (_showing || string.IsNullOrWhiteSpace(LayoutName))
            {
                return;
            }

            UserLookAndFeel.Default.SkinName = LayoutName;
        }

        private void sprogcbe_EditValueChanged(object sender, EventArgs e)
        {
            if (_showing)
            {
                return;
            }

            // An information box is shown each time the user picks a language; the language is
            // changed in the settings only when Save is pressed.
            Dialogs.InformationBox(Resources.UserSettingsUc_sprogcbe_SelectedIndexChanged_For_at_ændringen_slår_igennem_skal_programmet_genstartes__, Resources.UserSettingsUc_sprogcbe_SelectedIndexChanged_Sprog_ændret);
        }

        private void fradatoedt_EditValueChanged(object sender, EventArgs e)
        {
            // Each date editor refreshes its own info label through the helper shared with
            // GenerelSettingsUc; unlike the skin and language handlers, this one also runs while
            // ShowSettings fills the field, so the labels match the stored values.
            GenerelSettingsUc.SetDatoLabel(fradatoedt, fradatoinfolbl);
        }

        private void tildatoedt_EditValueChanged(object sender, EventArgs e)
        {
            GenerelSettingsUc.SetDatoLabel(tildatoedt, tildatoinfolbl);
        }

        private void fradatostatedt_EditValueChanged(object sender, EventArgs e)
        {
            GenerelSettingsUc.SetDatoLabel(fradatostatedt, fradatostatinfolbl);
        }

        private void tildatostatedt_EditValueChanged(object sender, EventArgs e)
        {
            GenerelSettingsUc.SetDatoLabel(tildatostatedt, tildatostatinfolbl);
        }
    }
}
