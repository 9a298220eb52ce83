/*
 * Lets an administrator pick a user, edit that user's rights and then save them. Choosing a user
 * in brugervalg runs ShowUserAccounts, ShowUsers, ShowAdrFunctions and ShowButtons, which load the
 * user from the database into the check boxes, radio buttons and three double lists. Save builds a
 * flag sum from the controls in GetUserType and writes it back along with the chosen accounts,
 * user initials and address function ids. Cancel reloads the stored values instead. Every editor
 * is hooked to c_ControlChanged so that any edit makes the save button bold until the next save or
 * cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Extensions;
using BankAfstemning.Models;
using BankAfstemningUI.Database;
using BankAfstemningUI.UiHelper;
using KonvUiToolbox;
using KonvBririZaToolbox.Kode;
using KonvBririZaToolbox.Db;
using BankAfstemningUI.Utility;
using DevExpress.XtraEditors;

namespace BankAfstemningUI.Components
{
	//--------------------------------------------------------------------------------------------------------------------------------------------------------------
	public partial class UserSetupUc : UserControl
	{
        /// <summary>
        /// Double grid of bank accounts. Its SelectedList becomes the user's reading rights when
        /// saving, and its layout is kept under the key "accountsetup".
        /// </summary>
        private BaDoubleGridViewGeneric<BankAccount> _doubleListboxGeneric;
        /// <summary>
        /// Double list of user initials. Its selection is saved as the user's comma-separated
        /// UserList.
        /// </summary>
        private BaDoubleListboxGeneric<string> _doubleListboxUsers;
        /// <summary>
        /// Double list of address function codes. Its selection is saved as a comma-separated list
        /// of KodeId values.
        /// </summary>
        private BaDoubleListboxGeneric<Kode> _doubleListboxAdrFunktions;
        /// <summary>
        /// The user being edited, fetched again from the database by each Show method. SaveChanges,
        /// DeleteUser, ResetUser and ShowButtons act on it. Clearing brugervalg does not reset it;
        /// only DeleteUser sets it to null.
        /// </summary>
        private User _selectedUser;
        /// <summary>
        /// Readonly, so it can only be assigned here in the constructor, before RefreshAccounts and
        /// the Show methods use it.
        /// </summary>
        private readonly UserHandler _userHandler;
        /// <summary>
        /// Every account RefreshAccounts loaded for a user. It is the item pool of the account grid
        /// and the lookup for the user's owned account ids. It stays unchanged when RefreshAccounts
        /// gets a null user.
        /// </summary>
        private List<BankAccount> _allBankAccounts;

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        public UserSetupUc()
		{
			// Must run first: every control used below is created here.
			InitializeComponent();

            // With DesignMode true, only the designer layout is built and no database is touched.
            if (DesignMode)
            {
                return;
            }

            // Both combos are filled before _userHandler exists, because they read through
            // SystemData rather than through this control's handler.
            SetBrugere();
            SetGrupper();
            _userHandler = new UserHandler(SystemData.Instance.ValdafenDb);
            // Loads an initial account pool for the logged-in user. It is replaced when a user is
            // picked.
            RefreshAccounts(SystemData.Instance.ActiveUser);
            SetupButtons();
            // The grids are created here, before the layout events below are subscribed, since
            // SaveLayout and LoadLayout use _doubleListboxGeneric.
            SetupPanels();

            SystemData.Instance.OnSaveLayout += SaveLayout;
            SystemData.Instance.OnLoadLayout += LoadLayout;
            // Runs after SetupPanels so the walk also reaches the controls added to the panels
            // there.
            SetChangedProperty(Controls);

            // The address function parts show only with the TilmeldingAdresseFunk license. The
            // group parts also need GroupSettingsExists.
            readonlyrb.Visible = SystemData.Instance.HasLicense(BankafstemningEnum.LicensType.TilmeldingAdresseFunk);
            adrfunkbtn.Visible = SystemData.Instance.HasLicense(BankafstemningEnum.LicensType.TilmeldingAdresseFunk);
            groupgc.Visible = SystemData.Instance.HasLicense(BankafstemningEnum.LicensType.TilmeldingAdresseFunk) && SystemData.Instance.GroupSettingsExists();
            benytkungruppekontichk.Visible = SystemData.Instance.HasLicense(BankafstemningEnum.LicensType.TilmeldingAdresseFunk) && SystemData.Instance.GroupSettingsExists();
            tilladautokontchk.Visible = SystemData.Instance.HasLicense(BankafstemningEnum.LicensType.TilmeldingAdresseFunk);
            // All three content panels fill the same area. ShowPanel makes just one of them
            // visible at a time.
            afstempnl.Dock = DockStyle.Fill;
            brugerpnl.Dock = DockStyle.Fill;
            adrfunkpnl.Dock = DockStyle.Fill;
            SetupUi();
            // Opens on the account panel, matching tabControlButtonUc1 being checked in
            // SetupButtons.
            ShowPanel(tabControlButtonUc1);
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void SetupUi()
        {
            // With the tab header hidden, kontibtn and setupbtn are the only way to switch pages.
            // Each carries its page in Tag for OnTabButtonClick.
            xtraTabControl1.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
            kontibtn.SetText(Properties.Resources.UserSetupUc_SetupUi_Konti);
            kontibtn.Checked = true;
            kontibtn.OnButtonClick += OnTabButtonClick;
            kontibtn.Tag = xtraTabPage1;

            setupbtn.SetText(Properties.Resources.UserSetupUc_SetupUi_Setup);
            setupbtn.Checked = false;
            setupbtn.OnButtonClick += OnTabButtonClick;
            setupbtn.Tag = xtraTabPage2;

        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void OnTabButtonClick(object sender, TabControlButtonUc e)
        {
            // e.Tag holds the tab page stored in SetupUi. Both buttons are unchecked first so only
            // the clicked one stays checked.
            var control = (DevExpress.XtraTab.XtraTabPage)e.Tag;
            kontibtn.Checked = false;
            setupbtn.Checked = false;
            e.Checked = true;
            xtraTabControl1.SelectedTabPage = control;

        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void SetGrupper()
		{
			// Reads group ids and names without taking locks.
			var data = SystemData.Instance.ValdafenDb.GetDataTable("\tselect DsGruppeId, Navn from DsGruppe DS (NOLOCK)");
			// The list is cleared before the null check, so a null table leaves the combo empty.
			gruppevalgcb.Properties.Items.Clear();

            if (data == null)
            {
                return;
            }

            // A blank item with a null value comes first so that no group can be chosen.
            var item = new DevExpress.XtraEditors.Controls.ImageComboBoxItem("") { Value = null };
            gruppevalgcb.Properties.Items.Add(item);

            foreach(DataRow row in data.Rows)
            {
			    // Shows the group name and stores DsGruppeId as the value. ShowUserAccounts
			    // matches this value against the user's DsGruppeid.
			    item = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(row["Navn"]){ Value = row["DsGruppeId"] };
                gruppevalgcb.Properties.Items.Add(item);
			}
		}

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void SetChangedProperty(Control.ControlCollection ctrl)
        {
            // Walks the whole control tree recursively. A control matching several of the type
            // tests below gets the handler once per match, which does no harm since the handler
            // only sets bold.
            foreach (Control c in ctrl)
            {
                if (c is TextEdit tb)
                {
                    tb.TextChanged += c_ControlChanged;
                }

                if (c is CheckEdit cb)
                {
                    cb.CheckedChanged += c_ControlChanged;
                }

                if (c is ImageComboBoxEdit cc)
                {
                    cc.TextChanged += c_ControlChanged;
                }
                if (c is ButtonEdit cce)
                {
                    cce.TextChanged += c_ControlChanged;
                }
                if (c is PopupGalleryEdit ccb)
                {
                    ccb.TextChanged += c_ControlChanged;
                }

                if (c is RadioButton rb)
                {
                    rb.CheckedChanged += c_ControlChanged;
                }

                if (c.Controls.Count > 0)
                {
                    SetChangedProperty(c.Controls);
                }
            }
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void SetChanged(bool changed = true)
        {
            // Builds a new Font from the current one in either style: bold means unsaved edits,
            // regular means saved or cancelled.
            savebtn.Font = changed ? new System.Drawing.Font(savebtn.Font, System.Drawing.FontStyle.Bold) : new System.Drawing.Font(savebtn.Font, System.Drawing.FontStyle.Regular);
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void c_ControlChanged(object sender, EventArgs e)
        {
            // Programmatic changes fire this too, so loading a user also marks the control as
            // changed.
            SetChanged(true);
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void RefreshAccounts(User user)
        {
            // A null user keeps the previous account list.
            if (user == null)
                return;

            var banklistView = new BankAccountList(SystemData.Instance.ValdafenDb);
            // The second argument is passed as true for the call on every account list used here.
            _allBankAccounts = banklistView.AllBankAccountsInCompany(user,true);
            FixCaptions(_allBankAccounts);
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void FixCaptions(List<BankAccount> allBankAccounts)
        {
            foreach (var bankAccount in allBankAccounts)
            {
                // Turns the numeric Status into a resource key: a null Status becomes 0, and the
                // enum name of the value is appended to "EnumDisplayNames_". If the key is
                // missing, GetString returns null and StatusStr stays empty.
                bankAccount.StatusStr =  Properties.Resources.ResourceManager.GetString("EnumDisplayNames_" + ((BankAccountState) bankAccount.Status.GetValueOrDefault()).ToString()); 

            }
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void SaveLayout(object sender, SystemData e)
        {
            // Uses the same "accountsetup" key as SetupPanels and LoadLayout, so a saved grid
            // layout is restored under that name.
            _doubleListboxGeneric.SaveLayout("accountsetup");
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void LoadLayout(object sender, SystemData e)
        {
            _doubleListboxGeneric.LoadLayout("accountsetup");
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void SetupButtons()
        {
            // The three buttons share OnButtonClick, which shows the panel that belongs to the
            // clicked button.
            tabControlButtonUc1.SetText(Properties.Resources.UserSetupUc_SetupButtons_Afstem_konti);
            tabControlButtonUc1.Checked = true;
            tabControlButtonUc1.OnButtonClick += OnButtonClick;


            tabControlButtonUc2.SetText(Properties.Resources.UserSetupUc_SetupButtons_Brugere);
            tabControlButtonUc2.Checked = false;
            tabControlButtonUc2.OnButtonClick += OnButtonClick;


            adrfunkbtn.SetText(Properties.Resources.UserSetupUc_SetupButtons_Adressefunktion);
            adrfunkbtn.Checked = false;
            adrfunkbtn.OnButtonClick += OnButtonClick;

        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void SetupPanels()
        {
            // Of the eight columns, only Name and FinSelskabNr are visible by default. The rest
            // can be shown through the saved layout.
            _doubleListboxGeneric = new BaDoubleGridViewGeneric<BankAccount>() { Dock = System.Windows.Forms.DockStyle.Fill };
            _doubleListboxGeneric.Columns.Add(new BaColumn() { Width = 100, FieldName = "Name", Caption = Utility.HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Name), Visible = true }); ;
            _doubleListboxGeneric.Columns.Add(new BaColumn() { Width = 20, FieldName = "FinSelskabNr", Caption = Utility.HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.FinSelskabNr), Visible = true }); ;
            _doubleListboxGeneric.Columns.Add(new BaColumn() { Width = 20, FieldName = "Art", Caption = Utility.HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.Art), Visible = false }); ;
            _doubleListboxGeneric.Columns.Add(new BaColumn() { Width = 100, FieldName = "ProviderName", Caption = Utility.HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.ProviderName), Visible = false }); ;
            _doubleListboxGeneric.Columns.Add(new BaColumn() { Width = 100, FieldName = "BankCode", Caption = Utility.HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.BankCode), Visible = false }); ;
            _doubleListboxGeneric.Columns.Add(new BaColumn() { Width = 100, FieldName = "AccountNumber", Caption = Utility.HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.AccountNumber), Visible = false }); ;
            _doubleListboxGeneric.Columns.Add(new BaColumn() { Width = 50, FieldName = "StatusStr", Caption = Utility.HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.StatusStr), Visible = false }); ;
            // FieldName points at the string property, while the caption comes from the
            // LikvidStatus property.
            _doubleListboxGeneric.Columns.Add(new BaColumn() { Width = 50, FieldName = "LikvidStatusAsString", Caption = Utility.HelperReflectionExtensions.GetPropertyDisplayString<BankAccount>(i => i.LikvidStatus), Visible = false }); ;
            // Columns must be set up before LoadLayout, which applies the stored layout to them.
            _doubleListboxGeneric.InitColumns();

            _doubleListboxGeneric.LoadLayout("accountsetup");
            _doubleListboxUsers = new BaDoubleListboxGeneric<string> { Dock = System.Windows.Forms.DockStyle.Fill };
            _doubleListboxAdrFunktions = new BaDoubleListboxGeneric<Kode> { Dock = System.Windows.Forms.DockStyle.Fill };
            _doubleListboxAdrFunktions.Columns.Add(new BaColumn() { Width = 100, FieldName = "KodeTekst", Caption = Properties.Resources.AdresseFunction, Visible = true }); ;
            _doubleListboxAdrFunktions.Columns.Add(new BaColumn() { Width = 20, FieldName = "KodeId", Caption = Properties.Resources.AdresseFunctionId, Visible = true }); ;

            // Each panel is cleared first so that only the newly created list is hosted in it.
            panelControl4.Controls.Clear();
            panelControl4.Controls.Add(_doubleListboxGeneric);
            brugerpnl.Controls.Clear();
            brugerpnl.Controls.Add(_doubleListboxUsers);
            adrfunksubpnl.Controls.Clear();
            adrfunksubpnl.Controls.Add(_doubleListboxAdrFunktions);
            _doubleListboxGeneric.Set5050();
            _doubleListboxUsers.Set5050();
            _doubleListboxAdrFunktions.Set5050();
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void RemoveChecked()
        {
            // Unchecks all three buttons and hides all three panels, so ShowPanel starts from
            // nothing shown.
            tabControlButtonUc1.Checked = false;
            tabControlButtonUc2.Checked = false;
            adrfunkbtn.Checked = false;
            afstempnl.Visible = false;
            brugerpnl.Visible = false;
            adrfunkpnl.Visible = false;

        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void ShowPanel(TabControlButtonUc e)
        {
            // Only the panel that matches the given button becomes visible. Any other button
            // leaves all three hidden.
            RemoveChecked();
            e.Checked = true;
            if (e == tabControlButtonUc1)
            {
                afstempnl.Visible = true;
            }

            if (e == tabControlButtonUc2)
            {
                brugerpnl.Visible = true;
            }

            if (e == adrfunkbtn)
            {
                adrfunkpnl.Visible = true;
            }
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void OnButtonClick(object sender, TabControlButtonUc e)
        {
            ShowPanel(e);

        }

        #region Properties
        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        public EventHandler OnSaveSettings { get; set; } = (a, b) => { };

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        public EventHandler OnCancelSettings { get; set; } = (a, b) => { };

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        #endregion

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void brugervalg_SelectedIndexChanged(object sender, EventArgs e)
        {
            // ShowButtons runs last because it reads _selectedUser, which the calls before it set.
            // Each of the other three fetches the user again.
            ShowUserAccounts();
            ShowUsers();
            ShowAdrFunctions();
            ShowButtons();
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void SetBrugere()
		{
			// Fills the user combo with brugernavn as text and DsUserId as value. brugervalg is
			// Sorted, so the blank item with a null value sorts first and clears the selection.
			DataTable data = SystemData.Instance.UserHandler.GetValidUser();
			brugervalg.Properties.Items.Clear();

            if (data == null)
            {
                return;
            }

            var item = new DevExpress.XtraEditors.Controls.ImageComboBoxItem("") { Value = null };
            brugervalg.Properties.Items.Add(item);

            foreach (DataRow row in data.Rows)
			{
                item = new DevExpress.XtraEditors.Controls.ImageComboBoxItem(row["brugernavn"]){ Value = row["DsUserId"] };
                brugervalg.Properties.Items.Add(item);
            }

        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private static string ReadUsers(System.Data.SqlClient.SqlDataReader reader)
        {
            // Maps each row of the initials query to its UserInit column.
            return reader.SafeGet<string>("UserInit");
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void ShowUsers()
        {
            if (brugervalg.EditValue != null)
            {
                // EditValue holds the DsUserId stored by SetBrugere.
                _selectedUser = _userHandler.GetUserById(Convert.ToInt32(brugervalg.EditValue));
                // The list offers all users' initials except the edited user's own, since a user
                // is not listed against themself. List.Remove drops only the first match and does
                // nothing if there is none.
                List<string> users = BririZaDatabase.GetData<string>(SystemData.Instance.ValdafenDb.DbConnection, "select UserInit from DsUser (NOLOCK)",
                    ReadUsers, true);
                users.Remove(_selectedUser.UserInit);

                _doubleListboxUsers.ItemsList = users;
                List<string> selectedUsers = new List<string>();
                
                // UserList is comma-separated initials. Each part must match exactly, with no
                // trimming. For example "AB,CD" selects AB and CD if both are in the list; parts
                // not present, including the user's own initials, are skipped.
                foreach (string user in _selectedUser.UserList.Split(','))
                {
                    string s = users.Find(c => c.Equals(user));
                    if (s != null)
                    {
                        selectedUsers.Add(s);
                    }
                }

                _doubleListboxUsers.SelectedList = selectedUsers;
            }
            else
            {
                // With no user selected, the list is cleared.
                _doubleListboxUsers.Empty();
            }

        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void ShowAdrFunctions()
        {
            if (brugervalg.EditValue != null)
            {
                _selectedUser = _userHandler.GetUserById(Convert.ToInt32(brugervalg.EditValue));
                var kodes = DbFunctions.GetActivekoder();

                _doubleListboxAdrFunktions.ItemsList = kodes;
                List<Kode> selectedFunctionCollection = new List<Kode>();
                foreach (string function in _selectedUser.AdrFunctionList.Split(','))
                {
                    // Matches by the text form of KodeId. For example "3,7" selects the active
                    // codes with ids 3 and 7; ids that are not active are dropped.
                    Kode k = kodes.Find(c => c.KodeId.ToString().Equals(function));
                    if (k != null)
                    {
                        selectedFunctionCollection.Add(k);
                    }
                }

                _doubleListboxAdrFunktions.SelectedList = selectedFunctionCollection;
            }
            else
            {
                _doubleListboxAdrFunktions.Empty();
            }

        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void ShowButtons()
        {
            // The third header button of groupControl3 is enabled only while the user has a
            // non-blank AccessToken. After ResetUser blanks the token, it is disabled.
            if (_selectedUser != null)
            {
                ((DevExpress.XtraEditors.ButtonsPanelControl.GroupBoxButton) groupControl3.CustomHeaderButtons[2])
                    .Enabled = !string.IsNullOrWhiteSpace(_selectedUser.AccessToken);
            }
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void ShowUserAccounts()
        {
            if (brugervalg.EditValue != null)
            {
                _selectedUser = _userHandler.GetUserById(Convert.ToInt32(brugervalg.EditValue));
                
                // Admin and ReadOnly each map to a radio button. brugerrg, the plain user, is
                // checked only when neither flag is set; GetUserType adds no flag for it.
                admrg.Checked = _selectedUser.UserType.HasUserSecurityType(UserSecurityType.Admin);
                readonlyrb.Checked =_selectedUser.UserType.HasUserSecurityType(UserSecurityType.ReadOnly);
                brugerrg.Checked = !_selectedUser.UserType.HasUserSecurityType(UserSecurityType.Admin) && !_selectedUser.UserType.HasUserSecurityType(UserSecurityType.ReadOnly);
                kontoops.Checked = _selectedUser.UserType.HasUserSecurityType(UserSecurityType.KontoforbindelseTilmeld);
                allowafstemchk.Checked = _selectedUser.UserType.HasUserSecurityType(UserSecurityType.ApproveBankaccountWithoutChanges);
                allowapprovechk.Checked = _selectedUser.UserType.HasUserSecurityType(UserSecurityType.AcceptUserChanges);
                godkendegnechk.Checked = _selectedUser.UserType.HasUserSecurityType(UserSecurityType.AcceptOwnUserChanges);

                // The three approval options are editable only when the system uses divided
                // approval.
                allowafstemchk.Enabled = SystemData.Instance.SystemSetting.DividedApproval;
                allowapprovechk.Enabled = SystemData.Instance.SystemSetting.DividedApproval;
                // This runs after the checks above, so the final state comes from DividedApproval
                // alone, because allowapprovechk.Enabled was set to it on the line before. Once
                // allowapprovechk is toggled, allowapprovechk_CheckedChanged ties this to its
                // check.
                godkendegnechk.Enabled = SystemData.Instance.SystemSetting.DividedApproval && allowapprovechk.Enabled;
                // The close and hard-delete options depend on kontoops being checked, the same
                // rule as kontoops_CheckedChanged.
                kontoforb.Enabled = kontoops.Checked;
                hardDeleteChk.Enabled = kontoops.Checked;


                // Counts only when the group box is visible. Checking it runs
                // benytkungruppekontichk_CheckedChanged, which disables pokemonchk and the panels.
                benytkungruppekontichk.Checked = _selectedUser.UserType.HasUserSecurityType(UserSecurityType.BenytkundegruppesKonti) && groupgc.Visible;
                kontoforb.Checked = _selectedUser.UserType.HasUserSecurityType(UserSecurityType.KontoforbindelseLuk);
                hardDeleteChk.Checked = _selectedUser.UserType.HasUserSecurityType(UserSecurityType.KontoforbindelseSletEndelig);
                pokemonchk.Checked = _selectedUser.UserType.HasUserSecurityType(UserSecurityType.PaaVentUdenAdgang);
                brugeriadrfunk.Checked = _selectedUser.UserType.HasUserSecurityType(UserSecurityType.AadresseFunkTilmeld);
                brugerkuniadrfunk.Checked = _selectedUser.UserType.HasUserSecurityType(UserSecurityType.AadresseFunkLukTilmeld);
                // Shows the flag inverted: the box is checked when PaavegneUdenAdgang is absent.
                // GetUserType adds the flag back when the box is unchecked, so load and save
                // round-trip.
                tilladallechk.Checked = !_selectedUser.UserType.HasUserSecurityType(UserSecurityType.PaavegneUdenAdgang);
                tilladautokontchk.Checked = _selectedUser.HasAllowAutoKontering;
                // Also inverted: checked means DoNotReconcile is not set, and GetUserType adds the
                // flag when the box is unchecked.
                donotreconchk.Checked = !_selectedUser.UserType.HasUserSecurityType(UserSecurityType.DoNotReconcile);
                
                showallchk.Checked = _selectedUser.HasAllowShowAll;
                allowmultiacceptchk.Checked = _selectedUser.HasAllowMultiAccept;
                // Checked means auto accept is allowed, the reverse of DenyAutoAccept.
                autoafstemchk.Checked = !_selectedUser.DenyAutoAccept;

                gruppevalgcb.EditValue = _selectedUser.DsGruppeid;
                // Shown only when the user has a group. A null value becomes 0 and hides the box,
                // which overrides the license-based visibility set in the constructor.
                benytkungruppekontichk.Visible = Convert.ToInt32(gruppevalgcb.EditValue ?? 0) != 0;

                // Reloads the account pool for this user before the owned ids are looked up in it.
                RefreshAccounts(_selectedUser);
                List<BankAccount> tmpList = new List<BankAccount>();
                foreach (int usersBankAccount in _selectedUser.OwnedAccounts)
                {
                    // Owned account ids that are not in the pool are skipped.
                    BankAccount bAcc = _allBankAccounts.Find(c => c.AccountId == usersBankAccount);
                    if (bAcc != null)
                    {
                        tmpList.Add(bAcc);
                    }
                }
                // A level of -1 means none has been stored. The choice then follows the owned
                // accounts: for example, two owned accounts found gives valgtechk, and none gives
                // egnechk.
                if (_selectedUser.SetupSettings.ShowAttachedLevel == (BankafstemningEnum.AttachedLevel) (-1))
                {
                    egnechk.Checked = tmpList.Count == 0;
                    valgtechk.Checked = tmpList.Count > 0;

                }
                else
                {
                    // A stored level checks the radio button that matches it.
                    valgtechk.Checked = _selectedUser.SetupSettings.ShowAttachedLevel ==
                                        BankafstemningEnum.AttachedLevel.ValgteKonti;

                    egnechk.Checked = _selectedUser.SetupSettings.ShowAttachedLevel ==
                                      BankafstemningEnum.AttachedLevel.EgneKonti;

                    Nonechk.Checked = _selectedUser.SetupSettings.ShowAttachedLevel == BankafstemningEnum.AttachedLevel.AlleKonti;

                }

                _doubleListboxGeneric.ItemsList = _allBankAccounts;
                _doubleListboxGeneric.SelectedList = tmpList;
                // The grid can be edited only when selected accounts is the mode. This repeats
                // what the radio button handlers set while the buttons were being checked above.
                _doubleListboxGeneric.Enabled = !egnechk.Checked && !Nonechk.Checked;
            }
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private int GetUserType()
        {
            // Builds the user type as a sum of UserSecurityType values, one for each option that
            // is on. If the values are distinct bits, the sum equals their bitwise OR; for example
            // Admin plus kontoops gives Admin + KontoforbindelseTilmeld.
            int ret = 0;

            // Starts with Admin as plain assignment. Since ret is still 0 here, this equals adding
            // it.
            if (admrg.Checked)
            {
                ret = (int)UserSecurityType.Admin;
            }
           
            // kontoforb and hardDeleteChk are added from their checked state even when disabled
            // because kontoops is off.
            if (kontoops.Checked)
            {
                ret += (int)UserSecurityType.KontoforbindelseTilmeld;
            }

            if (readonlyrb.Checked)
            {
                ret += (int)UserSecurityType.ReadOnly;
            }

            // The group flag counts only while pokemonchk is disabled, which
            // benytkungruppekontichk_CheckedChanged does when the group box is checked. The next
            // rule uses the same idea in reverse, so at most one of the two flags is added.
            if (benytkungruppekontichk.Checked && !pokemonchk.Enabled)
            {
                ret += (int)UserSecurityType.BenytkundegruppesKonti;
            }

            if (kontoforb.Checked)
            {
                ret += (int)UserSecurityType.KontoforbindelseLuk;
            }

            if (pokemonchk.Checked && !benytkungruppekontichk.Enabled)
            {
                ret += (int)UserSecurityType.PaaVentUdenAdgang;
            }

           // Inverted: an unchecked box adds PaavegneUdenAdgang, mirroring how ShowUserAccounts
           // loads it.
           if (!tilladallechk.Checked)
           {
                ret += (int)UserSecurityType.PaavegneUdenAdgang;
           }

            // Adds AutoSave, while ShowUserAccounts reads this box from HasAllowAutoKontering.
            if (tilladautokontchk.Checked )
            {
                ret += (int)UserSecurityType.AutoSave;
            }

            if (brugeriadrfunk.Checked)
            {
                ret += (int) UserSecurityType.AadresseFunkTilmeld;
            }

            if (brugerkuniadrfunk.Checked)
            {
                ret += (int)UserSecurityType.AadresseFunkLukTilmeld;
            }

            if (showallchk.Checked)
            {
                ret += (int)UserSecurityType.ShowAll;
            }

            if (allowmultiacceptchk.Checked)
            {
                ret += (int) UserSecurityType.MultiAccept;
            }

            if (hardDeleteChk.Checked)
            {
                ret += (int) UserSecurityType.HardDelete;
            }

            // Inverted: an unchecked box adds DenyAutoAccept.
            if (!autoafstemchk.Checked)
            {
                ret += (int)UserSecurityType.DenyAutoAccept;
            }

            if (allowafstemchk.Checked)
            {
                ret += (int)UserSecurityType.ApproveBankaccountWithoutChanges;
            }

            if (allowapprovechk.Checked)
            {
                ret += (int)UserSecurityType.AcceptUserChanges;
            }

            if (godkendegnechk.Checked)
            {
                ret += (int)UserSecurityType.AcceptOwnUserChanges;
            }

            // Inverted: an unchecked box adds DoNotReconcile, mirroring the load.
            if (!donotreconchk.Checked)
            {
                ret += (int)UserSecurityType.DoNotReconcile;
            }

            return ret;
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void SaveChanges()
        {
            // Does nothing when no user has been loaded.
            if (_selectedUser == null)
                return;

            List<BankAccount> usersBankAccounts = _doubleListboxGeneric.SelectedList;

            // The level is written into _selectedUser before UpdateReadingRights, the only call
            // here that receives the whole user object.
            if (valgtechk.Checked)
                _selectedUser.SetupSettings.ShowAttachedLevel = BankafstemningEnum.AttachedLevel.ValgteKonti;
            if (egnechk.Checked)
                _selectedUser.SetupSettings.ShowAttachedLevel = BankafstemningEnum.AttachedLevel.EgneKonti;
            if (Nonechk.Checked)
                _selectedUser.SetupSettings.ShowAttachedLevel = BankafstemningEnum.AttachedLevel.AlleKonti;

            SystemData.Instance.UserHandler.UpdateReadingRights(usersBankAccounts, _selectedUser);
            var userType = GetUserType();
            SystemData.Instance.UserHandler.UpdateUserType( userType, _selectedUser.UserId);

            List<string> li = _doubleListboxUsers.SelectedList;
            
            // Stored as comma-joined initials, for example ["AB","CD"] becomes "AB,CD", which is
            // the same format ShowUsers splits.
            SystemData.Instance.UserHandler.UpdateUserList(string.Join(",", li),_selectedUser.UserId);

            // Turns the selected codes into their ids, which are joined with commas below, for
            // example "3,7".
            var select = from s in _doubleListboxAdrFunktions.SelectedList select s.KodeId.ToString();

            SystemData.Instance.UserHandler.UpdateAdrFunkList(string.Join(",", select), _selectedUser.UserId);

            // If the edited user is the logged-in user, the session's user is reloaded so the new
            // rights take effect at once.
            if (_selectedUser.UserId == SystemData.Instance.ActiveUser.UserId)
            {
                SystemData.Instance.ActiveUser = SystemData.Instance.UserHandler.GetUserById(SystemData.Instance.ActiveUser.UserId);
            }
        }


        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void simpleButton2_Click(object sender, EventArgs e)
        {
            // Saves first, then notifies the host, then clears the bold marker.
            SaveChanges();
            OnSaveSettings(sender, e);
            SetChanged(false);
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // Reloads the stored values over any edits. SetChanged(false) comes last because the
            // reload fires the hooked change events, which would otherwise leave the save button
            // bold.
            ShowUserAccounts();
            ShowUsers();
            ShowAdrFunctions();
            OnCancelSettings(sender, e);
            SetChanged(false);
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void EgneChk_CheckedChanged(object sender, EventArgs e)
        {
            // All three radio handlers apply the same rule: the account grid is editable only
            // while valgtechk is checked, whichever handler fires last.
            _doubleListboxGeneric.Enabled = valgtechk.Checked;
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void ValgteChk_CheckedChanged(object sender, EventArgs e)
        {
            _doubleListboxGeneric.Enabled = valgtechk.Checked;
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void NoneChk_CheckedChanged(object sender, EventArgs e)
        {
            _doubleListboxGeneric.Enabled = valgtechk.Checked;
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void groupControl3_CustomButtonClick(object sender, DevExpress.XtraBars.Docking2010.BaseButtonEventArgs e)
        {
            // The button Tag comes from resources and selects the action. A null Tag converts to
            // 0, which, like any other value outside 1 to 4, does nothing.
            switch (Convert.ToInt32(e.Button.Properties.Tag))
            {
                case 1:
                    AddUser();
                    break;
                case 2:
                    DeleteUser();
                    break;
                case 3:
                    ResetUser();
                    break;
                case 4:
                    ShowUserOverview();
                    break;
            }
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void AddUser()
        {
            // Starts as an empty string, and InputQuery fills it through ref when the dialog is
            // confirmed.
            object newUserInit = string.Empty;

            if (InputQuery.Execute(Properties.Resources.UserSetupUc_AddUser_Opret_bruger, Properties.Resources.UserSetupUc_AddUser_Indtast_brugerinitialer, InputQuery.FieldDataType.String, ref newUserInit))
            {

                // Initials not known to _userHandler show an error, and nothing is added.
                if (!_userHandler.BoligUserExists(newUserInit.ToString()))
                {
                    Dialogs.ErrorBox(string.Format(Properties.Resources.UserSetupUc_AddUser_Bruger___0___findes_ikke_som_bruger_i_BririZa_, newUserInit), "");
                    return;
                }

                User user = _userHandler.GetUser(newUserInit.ToString());
                // The combo is rebuilt so it contains the user. Setting EditValue then fires
                // brugervalg_SelectedIndexChanged, which loads that user.
                SetBrugere();
                brugervalg.EditValue = user.UserId;
            }
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void DeleteUser()
        {
            if (_selectedUser == null)
                return;

            if (Dialogs.QuestionBox(string.Format(Properties.Resources.UserSetupUc_DeleteUser_Skal_bruger___0___slettes__, brugervalg.Text), Properties.Resources.UserSetupUc_DeleteUser_Slet_bruger___, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                // After deleting, the selection is cleared before the list is rebuilt. The null
                // EditValue empties the user and address function lists through the change
                // handler.
                _userHandler.DeleteUser(_selectedUser.UserId);
                _selectedUser = null;
                brugervalg.EditValue = null;
                SetBrugere();
            }
        }


        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void ResetUser()
        {
            if (_selectedUser == null)
                return;

            if (Dialogs.QuestionBox(string.Format(Properties.Resources.UserSetupUc_ResetUser_Skal_banklogin_oplysninger_slettes_for_bruger___0____, brugervalg.Text), Properties.Resources.UserSetupUc_ResetUser_Slet_banklogin___, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                // Removes the stored bank login and also blanks the tokens on the in-memory user,
                // so ShowButtons disables the token-dependent button without a fresh read.
                _userHandler.DeleteUserLoginInfo(_selectedUser.UserId);
                _selectedUser.AccessToken = string.Empty;
                _selectedUser.LoginToken = string.Empty;
                this.ShowButtons();
                this.SetBrugere();
            }
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void groupControl5_CustomButtonClick(object sender, DevExpress.XtraBars.Docking2010.BaseButtonEventArgs e)
        {
            // Reloads accounts and groups, then the user's settings. SetGrupper clears the group
            // combo, and ShowUserAccounts sets its value again afterwards.
            RefreshAccounts(_selectedUser);
            SetGrupper();
            ShowUserAccounts();
            ShowUsers();
            ShowAdrFunctions();
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void benytkungruppekontichk_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the group option locks the account, user and address panels and disables
            // pokemonchk. pokemonchk_CheckedChanged does the reverse, so only one of the two can
            // be changed at a time.
            afstempnl.Enabled = !benytkungruppekontichk.Checked;
            pokemonchk.Enabled = !benytkungruppekontichk.Checked;
            adrfunkpnl.Enabled = !benytkungruppekontichk.Checked;
            brugerpnl.Enabled = !benytkungruppekontichk.Checked;
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void pokemonchk_CheckedChanged(object sender, EventArgs e)
        {
            // Mirrors benytkungruppekontichk_CheckedChanged: a checked box locks the same three
            // panels and disables the group option.
            afstempnl.Enabled = !pokemonchk.Checked;
            benytkungruppekontichk.Enabled = !pokemonchk.Checked;
            adrfunkpnl.Enabled = !pokemonchk.Checked;
            brugerpnl.Enabled = !pokemonchk.Checked;
        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void kontoops_CheckedChanged(object sender, EventArgs e)
        {
            // The close and hard-delete options can be edited only while kontoops is checked.
            // Their checked state is kept while they are disabled.
            kontoforb.Enabled = kontoops.Checked;
            hardDeleteChk.Enabled = kontoops.Checked;
        }


        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void ShowUserOverview()
        {
            UcDialog uc = new UcDialog { Text = Properties.Resources.UserSetupUc_ShowUserOverview, FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable, StartPosition = System.Windows.Forms.FormStartPosition.CenterParent, Prefix = "userview" };

            UserOverviewUc more = new UserOverviewUc { };

            // The dialog is sized to the overview control plus the dialog's margins before the
            // control is docked to fill it.
            uc.Height = more.Height + uc.HeightMargin;
            uc.Width = more.Width + uc.WidthMargin;

            more.Dock = DockStyle.Fill;
            uc.Controls.Add(more);
            more.BringToFront();
            more.Focus();
            // Blocks until the dialog closes. The overview's layout is saved only after that.
            uc.ShowDialog();
            more.SaveLayout();

        }

        //-------------------------------------------------------------------------------------------------------------------------------------------------------
        private void allowapprovechk_CheckedChanged(object sender, EventArgs e)
        {
            // Approving one's own changes can be edited only when approving changes is checked and
            // divided approval is on.
            godkendegnechk.Enabled = allowapprovechk.Checked && SystemData.Instance.SystemSetting.DividedApproval;

        }
    }
}
