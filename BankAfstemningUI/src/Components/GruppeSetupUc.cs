/*
 * Edits a group chosen in a combo box filled from DsGruppe: its description, its member users and
 * owned bank accounts (each picked in a two-sided list control), and its own system settings kept
 * in SystemData. Picking a group runs ShowGruppe, which reloads the group through GruppeHandler
 * into _gruppe and refills both lists. SaveGruppe copies the on-screen choices back into that same
 * object before saving it. Every button handler returns early while _gruppe is null. The user list
 * shows only initials, so _users is what turns the chosen initials back into ids.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.Properties;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using DevExpress.XtraEditors.Controls;
using KonvBririZaToolbox.Db;
using KonvUiToolbox;

namespace BankAfstemningUI.Components
{
    /// <summary>
    /// Groups of users: create, rename and delete a group, its description, its users and the bank
    /// accounts it owns, and the group's own system settings. Save writes the group through
    /// GruppeHandler and raises OnSaveSettings.
    /// </summary>
    public partial class GruppeSetupUc : UserControl
    {
        private readonly GruppeHandler _gruppeHandler;
        private readonly BaDoubleListboxGeneric<string> _doubleListboxUsers;
        private readonly BaDoubleGridViewGeneric<BankAccount> _doubleListboxAccounts;
        /// <summary>
        /// Replaced on each ShowGruppe with the active user's company accounts; the selected
        /// accounts are picked from it by AccountId.
        /// </summary>
        private List<BankAccount> _allBankAccounts = new List<BankAccount>();

        /// <summary>
        /// The users' initials and ids; the user list shows the initials.
        /// </summary>
        private List<(int Id, string Init)> _users = new List<(int Id, string Init)>();

        /// <summary>
        /// Null while no group is chosen; ShowGruppe replaces it from the store, discarding any
        /// unsaved edits made to the previous object.
        /// </summary>
        private Gruppe _gruppe;

        /// <summary>
        /// Starts as an empty lambda so handlers can invoke it without a null check; being a
        /// settable property, assigning it replaces any earlier handler.
        /// </summary>
        public EventHandler OnSaveSettings { get; set; } = (a, b) => { };

        public GruppeSetupUc()
        {
            InitializeComponent();

            // Returns before anything touches SystemData or the database, which leaves the handler
            // and both list controls null.
            if (DesignMode)
            {
                return;
            }

            _gruppeHandler = new GruppeHandler(SystemData.Instance.ValdafenDb);

            _doubleListboxUsers = new BaDoubleListboxGeneric<string> { Dock = DockStyle.Fill };
            brugergc.Controls.Add(_doubleListboxUsers);

            _doubleListboxAccounts = new BaDoubleGridViewGeneric<BankAccount> { Dock = DockStyle.Fill };
            // Captions come from BankAccount's property display names; AccountNumber is added but
            // hidden.
            _doubleListboxAccounts.Columns.Add(new BaColumn { Width = 100, FieldName = "Name", Caption = HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Name), Visible = true });
            _doubleListboxAccounts.Columns.Add(new BaColumn { Width = 20, FieldName = "FinSelskabNr", Caption = HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.FinSelskabNr), Visible = true });
            _doubleListboxAccounts.Columns.Add(new BaColumn { Width = 20, FieldName = "Art", Caption = HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Art), Visible = true });
            _doubleListboxAccounts.Columns.Add(new BaColumn { Width = 100, FieldName = "AccountNumber", Caption = HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.AccountNumber), Visible = false });
            _doubleListboxAccounts.InitColumns();
            kontigc.Controls.Add(_doubleListboxAccounts);

            sletsetupbtn.Text = Resources.UserSetupUc_DeleteUser_SletgruppeSetup;
            SetGrupper();
            ShowGruppe();
        }

        /// <summary>
        /// EditValue holds the DsGruppeId stored as the item value in SetGrupper.
        /// </summary>
        private int? SelectedGruppeId => gruppecbe.EditValue == null ? (int?)null : Convert.ToInt32(gruppecbe.EditValue);

        private void SetGrupper()
        {
            // Cleared first because this runs again after create, rename and delete, and would
            // otherwise duplicate items; a null table leaves the combo empty.
            gruppecbe.Properties.Items.Clear();
            var data = SystemData.Instance.ValdafenDb.GetDataTable("select DsGruppeId, Navn from DsGruppe (NOLOCK) order by Navn");
            if (data == null)
            {
                return;
            }

            foreach (DataRow row in data.Rows)
            {
                // Shown text is the name, value is the id that SelectedGruppeId reads back.
                gruppecbe.Properties.Items.Add(new ImageComboBoxItem(row["Navn"].ToString(), Convert.ToInt32(row["DsGruppeId"])));
            }
        }

        /// <summary>
        /// Shows the chosen group as stored; with no group chosen the fields are empty and locked.
        /// </summary>
        private void ShowGruppe()
        {
            _gruppe = SelectedGruppeId.HasValue ? _gruppeHandler.GetGroupById(SelectedGruppeId.Value) : null;
            gruppepnl.Enabled = _gruppe != null;
            omdobbtn.Enabled = _gruppe != null;
            sletbtn.Enabled = _gruppe != null;
            beskrivelseedt.Text = _gruppe?.Description ?? string.Empty;

            // Both lists are emptied before the early return below, so no earlier group's choices
            // remain when nothing is chosen; HandleSetupButton also runs then to disable the
            // settings delete.
            _doubleListboxUsers.Empty();
            _doubleListboxAccounts.ItemsList = new List<BankAccount>();
            _doubleListboxAccounts.SelectedList = new List<BankAccount>();
            HandleSetupButton();
            if (_gruppe == null)
            {
                return;
            }

            // Each user is matched by id against LoadedUserList, then shown by initials; with
            // users (1,"AB"),(2,"CD") and LoadedUserList [2] the selected side holds ["CD"].
            _users = BririZaDatabase.GetData(SystemData.Instance.ValdafenDb.DbConnection, "select DsUserId, UserInit from DsUser (NOLOCK) order by UserInit",
                r => (Id: Convert.ToInt32(r["DsUserId"]), Init: r["UserInit"].ToString()), true);
            _doubleListboxUsers.ItemsList = _users.Select(u => u.Init).ToList();
            _doubleListboxUsers.SelectedList = _users.Where(u => _gruppe.LoadedUserList.Contains(u.Id)).Select(u => u.Init).ToList();

            _allBankAccounts = new BankAccountList(SystemData.Instance.ValdafenDb).AllBankAccountsInCompany(SystemData.Instance.ActiveUser, false);
            _doubleListboxAccounts.ItemsList = _allBankAccounts;
            _doubleListboxAccounts.SelectedList = _allBankAccounts.Where(a => _gruppe.OwnedAccounts.Contains(a.AccountId)).ToList();
        }

        /// <summary>
        /// The settings button creates the group's own system settings, or edits them when they
        /// exist.
        /// </summary>
        private void HandleSetupButton()
        {
            // False with no group chosen, so the button reads as create and settings delete is
            // disabled.
            var exists = _gruppe != null && SystemData.Instance.HasGroupSettings(_gruppe.GruppeId);
            setupbtn.Text = exists ? Resources.GruppeSetupUc_HandleSetupButton_Rediger : Resources.GruppeSetupUc_HandleSetupButton_Opret;
            sletsetupbtn.Enabled = exists;
        }

        /// <summary>
        /// Writes the group with the users and accounts as chosen; users taken out of the list
        /// leave the group.
        /// </summary>
        private void SaveGruppe()
        {
            if (_gruppe == null)
            {
                return;
            }

            _gruppe.Description = beskrivelseedt.Text;
            var chosen = _doubleListboxUsers.SelectedList;
            // Initials are mapped back through _users; if two users share initials, choosing them
            // selects both ids.
            _gruppe.SaveUserList = _users.Where(u => chosen.Contains(u.Init)).Select(u => u.Id).ToList();
            _gruppe.OwnedAccounts = _doubleListboxAccounts.SelectedList.Select(a => a.AccountId).ToList();
            _gruppeHandler.Save(_gruppe);
        }

        private void gruppecbe_EditValueChanged(object sender, EventArgs e)
        {
            ShowGruppe();
        }

        private void opretbtn_Click(object sender, EventArgs e)
        {
            object name = string.Empty;
            // Cancelling the prompt or entering only whitespace aborts; the name is trimmed before
            // use.
            if (!InputQuery.Execute(Resources.UserSetupUc_AddUser_Opret_gruppe, Resources.UserSetupUc_AddUser_Indtast_gruppenavn, InputQuery.FieldDataType.String, ref name) || string.IsNullOrWhiteSpace(name?.ToString()))
            {
                return;
            }

            // GetGruppe creates the group when no group has the name.
            var gruppe = _gruppeHandler.GetGruppe(name.ToString().Trim());
            // The combo is rebuilt so it includes the new group, then selected by id; a null group
            // leaves nothing chosen.
            SetGrupper();
            gruppecbe.EditValue = gruppe?.GruppeId;
        }

        private void omdobbtn_Click(object sender, EventArgs e)
        {
            if (_gruppe == null)
            {
                return;
            }

            object name = _gruppe.Name;
            if (!InputQuery.Execute(Resources.UserSetupUc_AddUser_rename_group, Resources.UserSetupUc_AddUser_Indtast_gruppenavn, InputQuery.FieldDataType.String, ref name) || string.IsNullOrWhiteSpace(name?.ToString()))
            {
                return;
            }

            // The id is kept because SetGrupper clears the items; renaming goes through
            // SaveGruppe, so the current description, users and accounts are saved too.
            var id = _gruppe.GruppeId;
            _gruppe.Name = name.ToString().Trim();
            SaveGruppe();
            SetGrupper();
            gruppecbe.EditValue = id;
            ShowGruppe();
        }

        private void sletbtn_Click(object sender, EventArgs e)
        {
            if (_gruppe == null)
            {
                return;
            }

            // No is the default button, so pressing Enter does not delete.
            if (Dialogs.QuestionBox(Resources.UserSetupUc_DeleteUser_Skal_gruppeslettes, Resources.UserSetupUc_DeleteUser_Sletgruppe, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }

            // The group's own system settings go with it.
            _gruppeHandler.DeleteGruppe(_gruppe.GruppeId);
            SystemData.Instance.DeleteGroupSettings(_gruppe.GruppeId);
            // Clearing the choice makes ShowGruppe show the empty, locked state.
            gruppecbe.EditValue = null;
            SetGrupper();
            ShowGruppe();
            OnSaveSettings(this, e);
        }

        /// <summary>
        /// Edits the group's own system settings in a dialog, starting from the global ones when
        /// the group has none yet; OK stores them for the group.
        /// </summary>
        private void setupbtn_Click(object sender, EventArgs e)
        {
            if (_gruppe == null)
            {
                return;
            }

            var settings = SystemData.Instance.GetGroupSettings(_gruppe.GruppeId);
            var dialog = new UcDialog(MessageBoxButtons.OKCancel)
            {
                Text = Resources.MainForm_HandleSystemSettingsAsDialog_Group_ystem_opsatning + " - " + _gruppe.Name,
                FormBorderStyle = FormBorderStyle.Sizable,
                StartPosition = FormStartPosition.CenterParent,
                Prefix = "groupsettingsdialog"
            };
            var content = new GenerelSettingsUc();
            content.ShowSettings(settings);
            // Height is fixed; width is the settings control's own width plus the dialog's margin.
            dialog.Height = 700;
            dialog.Width = content.Width + dialog.WidthMargin;
            content.Dock = DockStyle.Fill;
            dialog.Controls.Add(content);
            content.BringToFront();

            // On Cancel nothing is stored; HandleSetupButton runs either way since settings may
            // now exist and the button text must follow.
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                content.SaveSettings(settings);
                SystemData.Instance.SaveSettings(settings);
                OnSaveSettings(this, e);
            }
            HandleSetupButton();
        }

        private void sletsetupbtn_Click(object sender, EventArgs e)
        {
            if (_gruppe == null)
            {
                return;
            }

            if (Dialogs.QuestionBox(string.Format(Resources.UserSetupUc_DeleteUser_Skal_gruppesetup___0___slettes__, _gruppe.Name), Resources.UserSetupUc_DeleteUser_SletgruppeSetup, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }

            // Only the settings are removed; the group, its users and accounts stay.
            SystemData.Instance.DeleteGroupSettings(_gruppe.GruppeId);
            HandleSetupButton();
            OnSaveSettings(this, e);
        }

        private void savebtn_Click(object sender, EventArgs e)
        {
            // Reloads from the store after saving so the screen shows what was written.
            SaveGruppe();
            ShowGruppe();
            OnSaveSettings(this, e);
        }

        private void cancelbtn_Click(object sender, EventArgs e)
        {
            // Reloading the stored group throws away unsaved edits.
            ShowGruppe();
        }
    }
}
