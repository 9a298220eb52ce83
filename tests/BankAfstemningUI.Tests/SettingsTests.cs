/*
 * Opens MainForm through the fixture, presses its ribbon buttons and settings panels by calling
 * their private handlers through reflection, and checks what was stored by reading it back rather
 * than from the controls. System and user settings go through the same loaders the program uses,
 * while tags, groups, users and layouts are checked with plain SQL. Where a handler raises a
 * message box or dialog, its answer is queued on the fixture before the press, and that answer
 * decides the branch under test.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemning.Utility;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Components;
using BankAfstemningUI.Database;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Xunit;

namespace BankAfstemningUI.Tests
{
    /// <summary>
    /// User settings, system settings and their panels (general, tags, dictionary, users), and the grid
    /// layouts of the accounts page, through the handlers their buttons call.
    /// </summary>
    [Collection("UI")]
    public class SettingsTests
    {
        private readonly UiFixture _ui;

        public SettingsTests(UiFixture ui)
        {
            _ui = ui;
            ui.NewDatabase();
            // A new process starts with no tags read yet.
            DsRecordTags.Instance.Clear();
        }

        /// <summary>
        /// Calls the button's private Click handler by name with a null sender, in place of a mouse
        /// click.
        /// </summary>
        private static void Press(Control owner, string button) => UiFixture.Call(owner, button + "_Click", null, EventArgs.Empty);

        private UserSettingsUc ShowUserSettings()
        {
            var form = _ui.ShowMainForm();
            _ui.Click(form, "barButtonItem8");
            // The user settings tab must hold exactly one control, the UserSettingsUc, or Single
            // fails the test.
            return _ui.Ui(() => (UserSettingsUc)UiFixture.Field<XtraTabPage>(form, "usersettingstp").Controls.Cast<Control>().Single());
        }

        private MainForm _form;

        private SystemSettingsUc ShowSystemSettings()
        {
            _form = _ui.ShowMainForm();
            _ui.Click(_form, "barButtonItem9");
            // The settings control is read from PersistentData after the click, not from the tab
            // page.
            return PersistentData.SystemSettingsUc;
        }

        /// <summary>Shows the panel of the button in the system settings' left list, as a click on it does.</summary>
        private static T Panel<T>(SystemSettingsUc settings, string button) where T : Control
        {
            // The buttons in the left list are TabButtonUc controls. Their click handler makes one
            // panel in contentpnl visible, and the single visible panel of type T is returned.
            UiFixture.Call(UiFixture.Field<TabButtonUc>(settings, button), "TabButtonUc_Click", null, EventArgs.Empty);
            return UiFixture.Field<Control>(settings, "contentpnl").Controls.OfType<T>().Single(c => c.Visible);
        }

        /// <summary>
        /// Reads the settings anew from the database, so a check against the result proves the save
        /// reached storage and not only the in-memory copy.
        /// </summary>
        private static SystemSettings StoredSystemSettings() =>
            new SystemSettingsLoader<SystemSettings>(SystemData.Instance.ValdafenDb).Load("BankAfstemning", "SystemSettings", "SystemSetting");

        private static UserSettingsClass StoredUserSettings() =>
            new UserSettingsLoader(SystemData.Instance.ValdafenDb).Load(SystemData.Instance.ActiveUser);

        // ---------------------------------------------------------------- user settings

        [Fact]
        public void UserSettings_Save_StoresTheUsersChoices()
        {
            var settings = ShowUserSettings();

            _ui.Ui(() =>
            {
                UiFixture.Field<Control>(settings, "maxsogedt").Text = "250";
                // Options are matched by their value, which is the name of the UserSettingsClass
                // property they set, so this item is SkjulAfstemte.
                UiFixture.Field<CheckedListBoxControl>(settings, "optionslst").Items.Cast<CheckedListBoxItem>()
                    .Single(i => (string)i.Value == nameof(UserSettingsClass.SkjulAfstemte)).CheckState = CheckState.Checked;
                Press(settings, "savebtn");
            });

            var stored = StoredUserSettings();
            Assert.Equal(250, stored.MaxAntalSearch);
            Assert.True(stored.SkjulAfstemte);
        }

        [Fact]
        public void UserSettings_Cancel_ShowsTheStoredSettingsAgain()
        {
            var settings = ShowUserSettings();
            var before = StoredUserSettings().MaxAntalSearch;

            _ui.Ui(() =>
            {
                // Cancel puts the stored value back into the editor in place of the unsaved 999,
                // and the stored value itself is left unchanged.
                UiFixture.Field<Control>(settings, "maxsogedt").Text = "999";
                Press(settings, "cancelbtn");
                Assert.Equal(before.ToString(), UiFixture.Field<Control>(settings, "maxsogedt").Text);
            });

            Assert.Equal(before, StoredUserSettings().MaxAntalSearch);
        }

        // ---------------------------------------------------------------- system settings

        [Fact]
        public void SystemSettings_Save_StoresTheGeneralSettings_AndTheProgramTakesThemIntoUse()
        {
            var settings = ShowSystemSettings();

            _ui.Ui(() =>
            {
                var general = Panel<GenerelSettingsUc>(settings, "generelbtn");
                UiFixture.Field<Control>(general, "standardmailedt").Text = "bank@boligselskabet.dk";
                Press(settings, "savebtn");
            });

            Assert.Equal("bank@boligselskabet.dk", StoredSystemSettings().StandardMail);
            // Besides storing the mail, saving makes the accounts page show it in the caption of a
            // ribbon group, which shows the program now uses the new value.
            _ui.Ui(() => Assert.Contains("bank@boligselskabet.dk",
                UiFixture.Field<DevExpress.XtraBars.Ribbon.RibbonPageGroup>(PersistentData.AccountsPage, "ribbonPageGroup4").Text));
        }

        [Fact]
        public void AlarmRules_NewRule_IsStoredWithTheSystemSettings()
        {
            var settings = ShowSystemSettings();

            _ui.Ui(() =>
            {
                var alarms = Panel<AlarmReglerUc>(settings, "alarmbtn");
                // nybtn starts a new rule that the editors then fill. The rule is written only
                // when the settings panel's save is pressed.
                Press(alarms, "nybtn");
                UiFixture.Field<Control>(alarms, "navnedt").Text = "Kreditramme";
                UiFixture.Field<Control>(alarms, "regeledt").Text = "[FinSelskabNr] = 10";
                Press(settings, "savebtn");
            });

            var rule = Assert.Single(KonvToolbox.SerializerHelper.LoadXmlString<System.Collections.Generic.List<AlarmRegel>>(StoredSystemSettings().AlarmRegler));
            Assert.Equal("Kreditramme", rule.Navn.Value);
            Assert.Equal("[FinSelskabNr] = 10", rule.Pattern);
        }

        [Fact]
        public void PostingRules_ASavedRuleIsStored_ButOnlyWithItsFormula()
        {
            var settings = ShowSystemSettings();
            KonteringUc rules = null;
            _ui.Ui(() =>
            {
                rules = Panel<KonteringUc>(settings, "konteringbtn");
                Press(rules, "nybtn");
                UiFixture.Field<Control>(rules, "navnedt").Text = "Husleje";
                UiFixture.Field<Control>(rules, "kontoedt").Text = "5810";
            });
            // A rule with no formula is refused with a message, so the OK answer is queued before
            // gembtn is pressed.
            _ui.AnswerMessage(DialogResult.OK);

            _ui.Ui(() => Press(rules, "gembtn"));

            // BogforRegler is still null after the refused save, so nothing was stored.
            Assert.Null(StoredSystemSettings().BogforRegler);
            _ui.Ui(() =>
            {
                // With a formula, the same rule is stored by gembtn alone, without the general
                // save button.
                UiFixture.Field<Control>(rules, "regeledt").Text = "Contains([Tekst], 'Husleje')";
                Press(rules, "gembtn");
            });

            var rule = Assert.Single(KonvToolbox.SerializerHelper.LoadXmlString<System.Collections.Generic.List<BogfoerRegel>>(StoredSystemSettings().BogforRegler));
            Assert.Equal(new[] { "Husleje", "Contains([Tekst], 'Husleje')", "5810" }, new[] { (string)rule.Navn, rule.Pattern, (string)rule.Art });
        }

        [Fact]
        public void Groups_CreatedAndDeleted()
        {
            var settings = ShowSystemSettings();
            GruppeSetupUc groups = null;
            _ui.Ui(() => groups = Panel<GruppeSetupUc>(settings, "gruppebtn"));
            // Any form holding a TextBox counts as the name prompt. The answer types Nord and
            // closes the prompt with OK.
            _ui.Answer(f => f.Controls.OfType<TextBox>().Any(), f =>
            {
                f.Controls.OfType<TextBox>().Single().Text = "Nord";
                f.DialogResult = DialogResult.OK;
            });

            _ui.Ui(() => Press(groups, "opretbtn"));

            // The group name is stored upper-cased, so Nord becomes NORD.
            Assert.Equal(new[] { "NORD" }, _ui.Column<string>("select Navn from DsGruppe"));
            // Yes answers the confirmation that deleting the group asks for.
            _ui.AnswerMessage(DialogResult.Yes);

            _ui.Ui(() => Press(groups, "sletbtn"));

            Assert.Equal(0, _ui.Scalar<int>("select count(*) from DsGruppe"));
        }

        [Fact]
        public void Tags_CreatedWithTheirFormula_AreStored()
        {
            var settings = ShowSystemSettings();

            _ui.Ui(() =>
            {
                var tags = Panel<TagsUc>(settings, "tagsbtn");
                UiFixture.Call(tags, "acceptrptbtn_ItemClick", null, null);
                var grid = UiFixture.Field<GridView>(tags, "dictionarygv");
                grid.SetRowCellValue(0, grid.Columns["Title"], "Bogføringskreds");
                grid.SetRowCellValue(0, grid.Columns["TagType"], TagType.Amount);
                grid.SetRowCellValue(0, grid.Columns["Formula"], "[FinSelskabNr] * 10");
                Press(settings, "savebtn");
            });

            Assert.Equal(new[] { $"Bogføringskreds {(int)TagType.Amount} [FinSelskabNr] * 10" },
                _ui.Column<string>("select Title + ' ' + cast(TagType as varchar) + ' ' + Formula from DsRecordTag"));
        }

        [Fact]
        public void Tags_InUse_AreDeletedOnlyWhenTheUserAgrees()
        {
            // Creates two tags. Only Område has a reference, which points at the fixture's bank
            // account; Ubrugt is never referenced.
            _ui.Execute($@"insert into DsRecordTag (Title, TagType, Formula) values ('Ubrugt', 0, null), ('Område', 0, null)
                           insert into DsRecordTagReference (DsRecordTagID, Tabelnavn, RecordId, Value) select DsRecordTagID, 'DSBANKACCOUNT', {_ui.BankAccountId}, 'Nord' from DsRecordTag where Title = 'Område'");
            var settings = ShowSystemSettings();

            // In the first pass the second question is answered No and Område survives. In the
            // second pass it is answered Yes, and the tag goes together with its reference.
            foreach (var answer in new[] { DialogResult.No, DialogResult.Yes })
            {
                // The first message of each pass is answered Yes, and the second with the answer
                // of the pass.
                _ui.AnswerMessage(DialogResult.Yes);
                _ui.AnswerMessage(answer);
                _ui.Ui(() =>
                {
                    var tags = Panel<TagsUc>(settings, "tagsbtn");
                    var grid = UiFixture.Field<GridView>(tags, "dictionarygv");
                    grid.FocusedRowHandle = Enumerable.Range(0, grid.RowCount).Single(h => ((DsRecordTag)grid.GetRow(h)).Title == "Område");
                    // opretpdfbtn_ItemClick removes the focused tag here. The removal reaches the
                    // database only through the save that follows.
                    UiFixture.Call(tags, "opretpdfbtn_ItemClick", null, null);
                    Press(settings, "savebtn");
                });

                Assert.Equal(answer == DialogResult.No ? new[] { "Område", "Ubrugt" } : new[] { "Ubrugt" },
                    _ui.Column<string>("select Title from DsRecordTag order by Title"));
            }
            Assert.Equal(0, _ui.Scalar<int>("select count(*) from DsRecordTagReference"));
        }

        [Fact]
        public void Dictionary_NewTranslation_IsStored_AndTranslatesBankTexts()
        {
            var settings = ShowSystemSettings();

            _ui.Ui(() =>
            {
                var dictionary = Panel<TranslatorUc>(settings, "ordbogbtn");
                // acceptrptbtn_ItemClick adds a row. On the empty tags panel above that row is row
                // 0; here it is the last row, RowCount - 1.
                UiFixture.Call(dictionary, "acceptrptbtn_ItemClick", null, null);
                var grid = UiFixture.Field<GridView>(dictionary, "dictionarygv");
                var handle = grid.RowCount - 1;
                grid.SetRowCellValue(handle, grid.Columns["From"], "OVF");
                grid.SetRowCellValue(handle, grid.Columns["To"], "Overførsel");
                Press(settings, "savebtn");
            });

            Assert.Contains("OVF", StoredSystemSettings().Dictionary);
            // The stored entry is used at once: in 'OVF fra lejer' the OVF is replaced, giving
            // 'Overførsel fra lejer'.
            Assert.Equal("Overførsel fra lejer", Translator.Instance.Translate("OVF fra lejer"));
        }

        private UserSetupUc ShowUsers()
        {
            var settings = ShowSystemSettings();
            return _ui.Ui(() => Panel<UserSetupUc>(settings, "brugerbtn"));
        }

        /// <summary>Presses the users panel's header button with the tag, as a click on it does.</summary>
        private void PressHeader(UserSetupUc users, int tag) => _ui.Ui(() =>
        {
            // The header's custom buttons are told apart by their Tag. In these tests, 1 adds a
            // user, 2 deletes the chosen user and 4 opens the overview.
            var header = UiFixture.Field<GroupControl>(users, "groupControl3");
            header.PerformClick(header.CustomHeaderButtons.Cast<DevExpress.XtraEditors.ButtonPanel.IBaseButton>().Single(b => Convert.ToInt32(b.Properties.Tag) == tag));
        });

        [Fact]
        public void Users_AddedFromTheHousingSystem_AndDeleted()
        {
            // Puts two users, AB and CD, in the Bruger table, which the add button looks initials
            // up in.
            _ui.Execute("insert into Bruger (BrugerId, BrugerInit, BrugerNavn) values (1, 'AB', 'Anna'), (2, 'CD', 'Carl')");
            var users = ShowUsers();
            void AnswerInitials(string initials) => _ui.Answer(f => f.Controls.OfType<TextBox>().Any(), f =>
            {
                f.Controls.OfType<TextBox>().Single().Text = initials;
                f.DialogResult = DialogResult.OK;
            });

            // XY is not in Bruger, so the add is refused with a message answered OK and no user is
            // created. CD is then added.
            AnswerInitials("XY");
            _ui.AnswerMessage(DialogResult.OK);
            PressHeader(users, 1);
            AnswerInitials("CD");
            PressHeader(users, 1);

            Assert.Equal(new[] { "AB", "CD" }, _ui.Column<string>("select UserInit from DSUser order by UserInit"));
            // After the add, the brugervalg picker has CD, the new user, selected.
            _ui.Ui(() => Assert.Equal(_ui.Scalar<int>("select DSUserId from DSUser where UserInit = 'CD'"), UiFixture.Field<ImageComboBoxEdit>(users, "brugervalg").EditValue));

            // Yes confirms the deletion of the selected user, CD, which leaves AB.
            _ui.AnswerMessage(DialogResult.Yes);
            PressHeader(users, 2);

            Assert.Equal(new[] { "AB" }, _ui.Column<string>("select UserInit from DSUser"));
        }

        [Fact]
        public void Users_Overview_NamesAnAdministratorAdministrator()
        {
            // Every user is made type 1, so the first overview row is an administrator whatever
            // the order of the rows.
            _ui.Execute("update DSUser set UserType = 1");
            var users = ShowUsers();
            string userType = null;
            _ui.Answer<UcDialog>(dlg =>
            {
                var grid = UiFixture.Field<GridView>(dlg.Controls.OfType<UserOverviewUc>().Single(), "usergv");
                userType = grid.GetRowCellDisplayText(0, grid.Columns["UserTypeString"]);
                dlg.Close();
            });

            PressHeader(users, 4);

            Assert.Equal("Administrator", userType);
        }

        // ---------------------------------------------------------------- grid layouts

        [Fact]
        public void GridLayout_SavedUnderAName_IsRestored_AndDeleted()
        {
            var form = _ui.ShowMainForm();
            _ui.Click(form, "Kontifane");
            var grid = PersistentData.AccountsPage.GridView;
            // The save prompt is answered with the name 'Mine konti' and OK.
            _ui.Answer<LayoutDlg>(dlg =>
            {
                UiFixture.Field<Control>(dlg, "navnedt").Text = "Mine konti";
                UiFixture.Field<SimpleButton>(dlg, "okbtn").PerformClick();
            });

            // barButtonItem44 saves the grid layout under that name. Name is then hidden, and
            // barButtonItem19 restores the saved layout, making Name visible again.
            _ui.Click(PersistentData.AccountsPage, "barButtonItem44");
            _ui.Ui(() => grid.Columns["Name"].Visible = false);
            _ui.Click(PersistentData.AccountsPage, "barButtonItem19");

            Assert.Equal(new[] { "Mine konti" }, _ui.Column<string>("select Navn from DsVinduesOpsaetning where GridNavn = 'Accountgv'"));
            _ui.Ui(() => Assert.True(grid.Columns["Name"].Visible));

            // The delete button raises a message answered OK, after which no layout row for
            // Accountgv remains.
            _ui.AnswerMessage(DialogResult.OK);
            _ui.Click(PersistentData.AccountsPage, "barButtonItem43");

            Assert.Equal(0, _ui.Scalar<int>("select count(*) from DsVinduesOpsaetning where GridNavn = 'Accountgv'"));
        }
    }
}
