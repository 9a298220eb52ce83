using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Formel;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using BankAfstemningUI.Properties;
using KonvToolbox;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// The system settings: a list of panels on the left (general settings, users, groups, posting
    /// and auto-posting rules, alarms, posting alarms, tags and the dictionary), each created the
    /// first time it is shown. Users, groups and posting rules are saved by their own panels;
    /// Save stores the others: the global SystemSettings through SystemData.SaveSettings, the
    /// tags through DsRecordTags (negative ids are deletions) and the dictionary from Translator
    /// into SystemSettings.Dictionary. OnSaveSettings is raised after every save.
    /// </summary>
    public partial class SystemSettingsUc : UserControl
    {
        private readonly Dictionary<TabButtonUc, Func<Control>> _factories = new Dictionary<TabButtonUc, Func<Control>>();
        private readonly Dictionary<TabButtonUc, Control> _panels = new Dictionary<TabButtonUc, Control>();

        /// <summary>
        /// The panels that save themselves; Save and Cancel are hidden while one of them is shown.
        /// </summary>
        private readonly HashSet<TabButtonUc> _ownSave = new HashSet<TabButtonUc>();

        private TabButtonUc _activeButton;
        private SystemSettings _settings;
        private GenerelSettingsUc _generelUc;
        private AlarmReglerUc _alarmerUc;
        private AlarmReglerUc _postAlarmerUc;
        private TagsUc _tagsUc;
        private TranslatorUc _translatorUc;

        public EventHandler<SystemSettingsUc> OnSaveSettings { get; set; } = (a, b) => { };

        public SystemSettingsUc()
        {
            InitializeComponent();

            if (DesignMode)
            {
                return;
            }

            _settings = LoadSettings();
            SetupButton(generelbtn, Resources.SystemSettingsUc_SetupUi_Generelt, false, () =>
            {
                _generelUc = new GenerelSettingsUc();
                _generelUc.ShowSettings(_settings);
                return _generelUc;
            });
            SetupButton(brugerbtn, Resources.SystemSettingsUc_SetupUi_Brugeropsætning, true, () =>
            {
                var userSetup = new UserSetupUc();
                userSetup.OnSaveSettings += (s, e) => OnSaveSettings(this, this);
                return userSetup;
            });
            SetupButton(gruppebtn, Resources.SystemSettingsUc_SetupUi_Gruppe, true, () =>
            {
                var gruppeSetup = new GruppeSetupUc();
                gruppeSetup.OnSaveSettings += (s, e) => OnSaveSettings(this, this);
                return gruppeSetup;
            });
            SetupButton(konteringbtn, Resources.SystemSettingsUc_SetupUi_Kontering, true, () => new KonteringUc(false));
            SetupButton(autokonteringbtn, Resources.SystemSettingsUc_SetupUi_Autokontering, true, () => new KonteringUc(true));
            SetupButton(alarmbtn, Resources.SystemSettingsUc_SetupUi_Alarmer, false, () => _alarmerUc = new AlarmReglerUc(ColInfoHelper.GetColInfo<AccountFormulaFields>(true))
            {
                Regler = SerializerHelper.LoadXmlString<List<AlarmRegel>>(_settings.AlarmRegler)
            });
            SetupButton(postalarmbtn, Resources.SystemSettingsUc_SetupUi_PostAlarmer, false, () => _postAlarmerUc = new AlarmReglerUc(ColInfoHelper.GetColInfo<TransactionFormulaField>(true))
            {
                Regler = SerializerHelper.LoadXmlString<List<AlarmRegel>>(_settings.AlarmReglerPosteringer)
            });
            SetupButton(tagsbtn, Resources.MainForm_HandleSystemSettingsAsDialog_tags, false, () =>
            {
                DsRecordTags.Instance.Load(SystemData.Instance.ValdafenDb);
                return _tagsUc = new TagsUc();
            });
            SetupButton(ordbogbtn, Resources.MainForm_HandleSystemSettingsAsDialog_ordbog, false, () => _translatorUc = new TranslatorUc());

            // Groups come with the address-function licence, as in the user setup.
            gruppebtn.Visible = SystemData.Instance.HasLicense(BankafstemningEnum.LicensType.TilmeldingAdresseFunk);
            _activeButton = generelbtn;
        }

        /// <summary>
        /// The global settings as stored, without putting their dictionary and features into
        /// force.
        /// </summary>
        private static SystemSettings LoadSettings()
        {
            return new SystemSettingsLoader<SystemSettings>(SystemData.Instance.ValdafenDb).Load("BankAfstemning", "SystemSettings", "SystemSetting");
        }

        private void SetupButton(TabButtonUc button, string text, bool ownSave, Func<Control> factory)
        {
            button.SetText(text);
            button.Checked = false;
            button.OnButtonClick += OnButtonClick;
            _factories[button] = factory;
            if (ownSave)
            {
                _ownSave.Add(button);
            }
        }

        private void OnButtonClick(object sender, TabButtonUc e)
        {
            ShowPanel(e);
        }

        /// <summary>
        /// Shows the panel that was shown last, the general settings at first.
        /// </summary>
        public void ActivatePanel()
        {
            ShowPanel(_activeButton);
        }

        private void ShowPanel(TabButtonUc button)
        {
            foreach (var b in _factories.Keys)
            {
                b.Checked = b == button;
            }

            _activeButton = button;
            if (!_panels.TryGetValue(button, out var panel))
            {
                panel = _factories[button]();
                panel.Dock = DockStyle.Fill;
                contentpnl.Controls.Add(panel);
                _panels[button] = panel;
            }

            foreach (var p in _panels.Values)
            {
                p.Visible = p == panel;
            }
            panel.BringToFront();
            buttonpnl.Visible = !_ownSave.Contains(button);
        }

        /// <summary>
        /// Drops the panels that Save stores, so that they are created again from the stored
        /// settings, tags and dictionary.
        /// </summary>
        private void ResetPanels()
        {
            foreach (var button in _panels.Keys.Where(b => !_ownSave.Contains(b)).ToList())
            {
                contentpnl.Controls.Remove(_panels[button]);
                _panels[button].Dispose();
                _panels.Remove(button);
            }

            _generelUc = null;
            _alarmerUc = null;
            _postAlarmerUc = null;
            _tagsUc = null;
            _translatorUc = null;
        }

        private void savebtn_Click(object sender, EventArgs e)
        {
            // The settings are read again, so that what the self-saving panels stored is kept.
            var settings = LoadSettings();
            _generelUc?.SaveSettings(settings);
            if (_alarmerUc != null)
            {
                settings.AlarmRegler = _alarmerUc.Regler.SaveToXmlString();
            }
            if (_postAlarmerUc != null)
            {
                settings.AlarmReglerPosteringer = _postAlarmerUc.Regler.SaveToXmlString();
            }
            if (_translatorUc != null)
            {
                settings.Dictionary = Translator.Instance.GetString();
            }
            SystemData.Instance.SaveSettings(settings);

            if (_tagsUc != null)
            {
                _tagsUc.Commit();
                DsRecordTags.Instance.Save(SystemData.Instance.ValdafenDb);
            }

            _settings = settings;
            OnSaveSettings(this, this);
            ResetPanels();
            ActivatePanel();
        }

        private void cancelbtn_Click(object sender, EventArgs e)
        {
            // Unsaved tags and dictionary entries are dropped by reading them again.
            if (_tagsUc != null)
            {
                DsRecordTags.Instance.Clear();
                DsRecordTags.Instance.Load(SystemData.Instance.ValdafenDb);
            }
            if (_translatorUc != null)
            {
                SystemData.Instance.SystemSetting.LoadTranslation();
            }

            _settings = LoadSettings();
            ResetPanels();
            ActivatePanel();
        }
    }
}
