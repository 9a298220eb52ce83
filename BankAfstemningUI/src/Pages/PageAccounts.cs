/*
 * Runs the bank account page: a banded DevExpress grid bound to
 * PersistentData.VisibleBankAccountList, with a ribbon whose handlers edit, delete, link and
 * synchronize accounts and manage saved grid layouts. Most actions end in the same refresh chain:
 * reload the visible list, pass it to _eventHandles.HandleAdditionalBankData, recheck account
 * alarms with CheckKontoAlarm, then refresh the grid. DoKonti wraps that chain with rebinding and
 * refocusing. Unbound columns are filled on demand by a chain of field-name handlers, each
 * claiming the columns whose name matches its prefix. Bank connection goes through either a modal
 * internal browser or an external browser polled by a timer; both paths end by exchanging an
 * authorization code for a token and calling AutoSynchronizeAccount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using BankAfstemning;
using BankAfstemning.Integration;
using BankAfstemning.Models;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Components;
using BankAfstemningUI.Database;
using BankAfstemningUI.Properties;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using KonvToolbox;
using KonvToolboxWin;
using KonvUiToolbox;
using BarShortcut = DevExpress.XtraBars.BarShortcut;
using GridView = DevExpress.XtraGrid.Views.Grid.GridView;

namespace BankAfstemningUI.Pages
{
    public partial class PageAccounts : UserControl
    {
        /// <summary>
        /// Callbacks into the hosting form for busy indicators, status text, timers, details and
        /// contacts; supplied once by the constructor and used by nearly every action on the page.
        /// </summary>
        private readonly EventHandles _eventHandles;

        public PageAccounts(EventHandles eventHandles)
        {
            // Stored before InitializeComponent so the handle is set before any designer-wired
            // event can fire.
            _eventHandles = eventHandles;
            InitializeComponent();
            // Stops F10 from activating the ribbon's menu, so the key is not taken over on this
            // page; the ribbon items use F2, F9 and Shift+F9 as shortcuts.
            ribbonControl1.Manager.UseF10KeyForMenu = false;
        }

        /// <summary>
        /// Exposes the group caption's SVG image so the host can reuse it, for example as this
        /// page's icon.
        /// </summary>
        public DevExpress.Utils.Svg.SvgImage GetImage => kontigroupcontrol.CaptionImageOptions.SvgImage;

        /// <summary>
        /// The banded account view, typed as its GridView base so shared helpers and callers can
        /// work with it.
        /// </summary>
        public DevExpress.XtraGrid.Views.Grid.GridView GridView => Accountgv;

        /// <summary>
        /// Mirrors the "Vis alle konti" check item and is passed to ReLoadVisibleBankAccountList by
        /// DoKonti to choose how wide the loaded list is.
        /// </summary>
        public bool ShowAll => visallchk.Checked;

        /// <summary>
        /// Identifies accounts by LinkedAccountId, not by the row's own AccountId.
        /// </summary>
        public int SelectedAccountId
        {
            get
            {
                // The getter yields the focused row's LinkedAccountId; an unfocused grid or a row
                // with no link both give -1.
                if (DevExpressHelper.GetFocusedRowData(this.GridView, out BankAccount ba))
                {
                    if (ba.LinkedAccountId.HasValue)
                    {
                        return ba.LinkedAccountId.Value;
                    }
                }

                return -1;
            }
            set
            {
                // Zero and negative ids, including the -1 that DoKonti is often given, leave the
                // focus where it is.
                if (value <= 0)
                {
                    return;
                }

                // Looks up the first row, searching from handle 0, whose LinkedAccountId column
                // equals the value; a negative result means no row matches.
                var accountId = this.GridView.LocateByValue(0, this.GridView.Columns["LinkedAccountId"], value);
                if (accountId < 0)
                {
                    return;
                }

                // Skipped when the row is already focused, so no extra focus-change events run
                // ToggleTimers and HandleButtons.
                if (accountId == this.GridView.FocusedRowHandle)
                {
                    return;
                }

                // Moves focus to the row through the shared helper, which also brings it into
                // view.
                DevExpressHelper.ActualShowGridRow(this.GridView, accountId);
            }
        }

        /// <summary>
        /// Builds the grid's columns for the bank and housing bands from the external account list
        /// and keeps the returned likvidkonto lookup in PersistentData for other code to use.
        /// </summary>
        public void DoInit()
        {
            // BeginUpdate/EndUpdate batch the column creation into one redraw; the finally block
            // makes sure EndUpdate runs even when column creation throws.
            this.Accountgv.BeginUpdate();
            try
            {
                PersistentData.LikvidKontoLookup = PersistentData.ColumnsCreator.CreateKontooversigtKolonner(Accountgv, bankBand, boligBand, PersistentData.AllExternalAccounts,
                    persistentRepository1);
            }
            finally
            {
                this.Accountgv.EndUpdate();
            }
        }


        /// <summary>
        /// Gives the name of the layout chosen in the ribbon combo, or null when its value is empty
        /// or not a Layout.
        /// </summary>
        public string GetSelectedLayoutName()
        {
            if (layoutcbe.EditValue is Layout edit)
            {
                return edit.Name;
            }

            return null;
        }

        /// <summary>
        /// Same test as GetSelectedLayoutName but returns the whole Layout, which the apply, save
        /// and delete handlers need.
        /// </summary>
        private Layout GetSelectedLayout()
        {
            if (layoutcbe.EditValue is Layout edit)
            {
                return edit;
            }

            return null;
        }

        /// <summary>
        /// Saves the grid layout under the fixed keys Bankafstemning / mainform / Accountgv for the
        /// active user's initials; LoadLayouts reads the same keys, so the two must stay in step.
        /// </summary>
        public void SaveLayouts(Layouts layout)
        {
            layout.SaveLayout(this.Accountgv, @"Bankafstemning", @"mainform", @"Accountgv", "",
                SystemData.Instance.ActiveUser.UserInit);
        }

        public void LoadLayouts(Layouts layout)
        {
            PersistentData.DoHandleLayout(layout, this.Accountgv, @"Bankafstemning", @"mainform", "Accountgv", "");
        }


        /// <summary>
        /// Must be called for UpdateDataGridFromThread to do anything, since that method waits on
        /// the flag set when the grid's handle exists.
        /// </summary>
        public void SetHandles()
        {
            Accountgc.HandleCreated += Accountgc_HandleCreated;
        }

        void Accountgc_HandleCreated(object sender, EventArgs e)
        {
            // Control.Invoke needs a created window handle, so background refreshes are ignored
            // until this has run.
            PersistentData.AccountsHandleReady = true;
        }

        /// <summary>
        /// Reads the attach button's visibility, so it has to run after ShowConnectionButtons;
        /// HandleAccessRights calls them in that order.
        /// </summary>
        private void SetEmailInRibbon()
        {
            // The standard mail is appended in brackets to the "Bank" group caption only for users
            // who can see the connect buttons and only when a mail is set; otherwise the plain
            // caption is restored.
            if (attachnewAccountBtn.Visibility == DevExpress.XtraBars.BarItemVisibility.Always &&
                !string.IsNullOrWhiteSpace(SystemData.Instance.SystemSetting.StandardMail))
            {
                ribbonPageGroup4.Text = Resources.MainForm_HandleAccessRights_Bank_ +
                                        " [" + SystemData.Instance.SystemSetting.StandardMail + "]";
            }
            else
            {
                ribbonPageGroup4.Text = Resources.MainForm_HandleAccessRights_Bank_;
            }
        }

        /// <summary>
        /// Refreshes and binds the grid, then focuses the row whose LinkedAccountId equals the
        /// given id; values of zero or less leave the focus unchanged.
        /// </summary>
        public void ShowPage(int getSelectedAccountId)
        {
            DoKonti(getSelectedAccountId);
        }

        private void EditAccount()
        {
            // Works on every selected row, so several accounts can be edited at once; an empty
            // selection does nothing.
            var chosenAccounts = GetChosenBankAccounts();
            if (chosenAccounts.Count <= 0)
            {
                return;
            }

            // Level passed to the edit dialog from the keys held at click time: none gives 0, Ctrl
            // gives 1, Ctrl+Shift gives 2; Shift alone still gives 0.
            int showRuls = 0;
            if (ModifierKeys.HasFlag(Keys.Control))
            {
                showRuls =  ModifierKeys.HasFlag(Keys.Shift) ?  2 : 1;
            }


            // When the dialog returns true only the edited accounts are refreshed in the list; the
            // grid is not rebound.
            if (EditAccountDlg.Execute(chosenAccounts, true, true, showRuls))
            {
                RefreshAccountList(chosenAccounts);
            }
        }

        private void ShowConnectionButtons()
        {
            // The attach, reattach and administer buttons share one rule: shown only to users
            // flagged IsConnectUser.
            this.attachnewAccountBtn.Visibility = SystemData.Instance.ActiveUser.IsConnectUser
                ? DevExpress.XtraBars.BarItemVisibility.Always
                : DevExpress.XtraBars.BarItemVisibility.Never;

            this.reattachaccountbtn.Visibility = this.attachnewAccountBtn.Visibility;
            this.admaccountbtn.Visibility = this.attachnewAccountBtn.Visibility;
        }
        /// <summary>
        /// Call order matters: visibility first, then the caption that depends on it.
        /// </summary>
        public void HandleAccessRights()
        {
            ShowConnectionButtons();
            SetEmailInRibbon();
        }

        /// <summary>
        /// Rebuilds the layout combo from the stored layouts of the active user and group, selects
        /// one, and applies it to the grid once at the end.
        /// </summary>
        public void LoadGridLayouts(Layout selected)
        {
            // While this flag is set, layoutcb_SelectedIndexChanged does not apply layouts, so
            // clearing and refilling the items and setting EditValue do not each reapply a layout.
            PersistentData.LoadingLayouts = true;

            try
            {
                layoutcb.Items.Clear();
                var layouts = new Layouts(SystemData.Instance.ValdafenDb);
                // A user with no group id is looked up with group 0.
                var layoutList = layouts.GetLayoutList(@"Bankafstemning", @"mainform", this.GridView.Name,
                    SystemData.Instance.ActiveUser.UserInit,
                    SystemData.Instance.ActiveUser.DsGruppeid ?? 0);

                layoutcb.Items.AddRange(layoutList);
                if (layoutList.Count > 0)
                {
                    // With nothing chosen yet, precedence is: the first layout in the list,
                    // replaced by the passed layout if given, replaced in turn by the layout named
                    // in the user settings if the list holds one by that name (case-insensitive).
                    var defaultLayout = layoutList.First();
                    if (layoutcbe.EditValue == null)
                    {
                        if (selected != null)
                        {
                            // The listed entry holds the stored id; a layout just saved comes without it.
                            defaultLayout = layoutList.Find(c => c.Name.Equals(selected.Name, StringComparison.CurrentCultureIgnoreCase)) ?? selected;
                        }

                        // The user-setting layout wins even over a just-saved layout, but only
                        // while the combo was empty when this method started.
                        if (!string.IsNullOrWhiteSpace(SystemData.Instance.UserSettings.Layout))
                        {
                            if (layoutList.Exists(c => c.Name.Equals(SystemData.Instance.UserSettings.Layout,
                                StringComparison.CurrentCultureIgnoreCase)))
                            {
                                defaultLayout = layoutList.Find(c => c.Name.Equals(SystemData.Instance.UserSettings.Layout,
                                    StringComparison.CurrentCultureIgnoreCase));
                            }
                        }

                        layoutcbe.EditValue = defaultLayout;
                    }
                    else
                    {
                        // With a layout already chosen, only an explicit selected layout changes
                        // it, matched by name; if no listed layout has that name, Find returns
                        // null and the combo is cleared.
                        if (selected != null)
                        {
                            var setLayout = layoutList.Find(c => c.Name.Equals(selected.Name, StringComparison.CurrentCultureIgnoreCase));
                            layoutcbe.EditValue = setLayout;
                        }
                    }
                }
                else
                {
                    // An empty list gets one placeholder Layout with an empty name so the combo
                    // has an entry.
                    layoutcb.Items.Add(new Layout { Name = "" });
                }

                // Runs once after the selection is settled; it is the single layout application
                // this method makes.
                PersistentData.GridLayoutHelper.ApplyGridLayout(this.GridView, this.GetSelectedLayout());
            }
            finally
            {
                // Reset in finally so a failure while loading does not leave later combo changes
                // ignored.
                PersistentData.LoadingLayouts = false;
            }
        }


        /// <summary>
        /// Context menu handler; forwards to the host, which acts on the sender recorded as the
        /// menu item's Tag.
        /// </summary>
        private void ShowContacts(object sender, EventArgs e)
        {
            _eventHandles.ShowContacts(sender, e);
        }

        private void ShowDetails(object sender, EventArgs e)
        {
            _eventHandles.ShowDetails(sender, e);
        }

        /// <summary>
        /// Returns true when it handled the column, which ends the unbound-data chain. LikvidStatus
        /// 0 shows blank; any other code is looked up in LikvidStatusList, which must contain it
        /// because First throws when nothing matches.
        /// </summary>
        private bool GetLikvidStatusTekst(CustomColumnDataEventArgs e, BankAccount row)
        {
            if (!e.Column.FieldName.Equals("LikvidStatus_fml",
                StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            e.Value = row.LikvidStatus == 0
                ? ""
                : PersistentData.LikvidStatusList.First(k => k.KodeId == row.LikvidStatus)
                    .KodeTekst;
            return true;
        }

        /// <summary>
        /// Columns named "Tag_&lt;id&gt;" take their value from the row's TagValue dictionary; for
        /// example "Tag_12" reads key 12. The suffix must be an integer, since Convert.ToInt32
        /// throws otherwise.
        /// </summary>
        private bool GetTagTekst(CustomColumnDataEventArgs e, BankAccount row)
        {
            if (!e.Column.FieldName.StartsWith("Tag_", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            var id = Convert.ToInt32(e.Column.FieldName.Replace("Tag_", ""));
            // A missing key leaves the cell empty but still returns true, so the later handlers
            // are not tried for this column.
            if (!row.TagValue.ContainsKey(id))
            {
                return true;
            }

            row.TagValue.TryGetValue(id, out var value);
            e.Value = value;
            return true;
        }

        /// <summary>
        /// Same pattern as GetTagTekst for "Kodeid_&lt;id&gt;" columns, reading from
        /// AdrFunkNameValue; "Kodeid_3" reads key 3 and a missing key gives an empty cell.
        /// </summary>
        private bool GetKodeIdTekst(CustomColumnDataEventArgs e, BankAccount row)
        {
            if (!e.Column.FieldName.StartsWith("Kodeid_", StringComparison.InvariantCultureIgnoreCase))
            {
                return false;
            }

            var id = Convert.ToInt32(e.Column.FieldName.Replace("Kodeid_", ""));
            if (!row.AdrFunkNameValue.ContainsKey(id))
            {
                return true;
            }

            row.AdrFunkNameValue.TryGetValue(id, out var value);
            e.Value = value;
            return true;
        }

        private void Accountgv_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Converts the data-source index to a row handle to get the row object; rows that
            // cannot be resolved keep the grid's own text.
            var rowHandle = Accountgv.GetRowHandle(e.ListSourceRowIndex);
            BankAccount row;
            if (!DevExpressHelper.GetRowData(this.Accountgv, rowHandle, out row))
            {
                return;
            }

            if (e.Column.FieldName != "FinSelskabNr")
            {
                return;
            }

            // A null or zero FinSelskabNr is shown as blank instead of 0; other values keep the
            // default display text.
            if (row.FinSelskabNr.GetValueOrDefault() == 0)
            {
                e.DisplayText = "";
            }
        }
        /// <summary>
        /// Last link of the chain, so it returns nothing. Status 0 shows blank; otherwise the enum
        /// name is appended to "EnumDisplayNames_" and looked up in the resources.
        /// </summary>
        private void GetBankAccountStatusTekst(CustomColumnDataEventArgs e, BankAccount row)
        {
            if (!e.Column.FieldName.Equals("Status_fml", StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            // A null Status does not compare equal to 0, so it takes the lookup branch with value
            // 0. A value with no enum member formats as its number, for example
            // "EnumDisplayNames_7", and a missing resource key gives null.
            e.Value = row.Status == 0
                ? ""
                : Resources.ResourceManager.GetString("EnumDisplayNames_" + (BankAccountState)row.Status.GetValueOrDefault());
        }

        /// <summary>
        /// Fires for each unbound cell the grid needs; the handlers are tried in order Kodeid_,
        /// Tag_, LikvidStatus_fml, Status_fml, and the first one that recognises the field name
        /// sets the value.
        /// </summary>
        private void Accountgv_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // ReSharper disable once PossibleNullReferenceException
            if (e == null || e.Column?.FieldName == null)
            {
                return;
            }

            var rowHandle = Accountgv.GetRowHandle(e.ListSourceRowIndex);
            BankAccount row;
            if (!DevExpressHelper.GetRowData(this.Accountgv, rowHandle, out row))
            {
                return;
            }
            
            var tekstFound = GetKodeIdTekst(e, row);
            if (!tekstFound)
            {
                tekstFound = GetTagTekst(e, row);
            }

            if (!tekstFound)
            {
                tekstFound = GetLikvidStatusTekst(e, row);
            }

            if (!tekstFound)
            {
                GetBankAccountStatusTekst(e, row);
            }
        }



        /// <summary>
        /// Refuses a second likvidkonto with the same finance unit and account (Art), showing an
        /// error with both values, before anything is written.
        /// </summary>
        private void CreateLikvidKonto(LikvidDlg likvidDialog, BankAccount ba)
        {
            if (BoligHelper.LikvidKontoExists(likvidDialog.FinselskabNr, likvidDialog.Art))
            {
                PersistentData.ShowError(string.Format(Resources.MainForm_barButtonItem13_ItemClick_Likvidkonto_med_finansenhed__0__og_konto__1__findes_allerede,
                    likvidDialog.FinselskabNr, likvidDialog.Art));
                return;
            }

            CreateLikvidKontoInDb(likvidDialog, ba);
            // The external account list is reloaded first so the grid refresh below sees the new
            // likvidkonto; DoKonti(-1) then rebinds without moving focus and reloads the visible
            // list only when it is empty.
            PersistentData.LoadFullExternalAccountList();
            // reload
            DoKonti(-1);
        }


        /// <summary>
        /// Rebinds the grid to the current visible list while both the control and the view are in
        /// update mode, so there is one repaint; RefreshData after EndUpdate makes the view reread
        /// every row.
        /// </summary>
        public void RefreshAccounts()
        {
            Accountgc.BeginUpdate();
            this.Accountgv.BeginUpdate();
            try
            {
                Accountgc.DataSource = PersistentData.VisibleBankAccountList;
            }
            catch
            {
            }
            finally
            {
                this.Accountgv.EndUpdate();
                Accountgc.EndUpdate();
            }
            this.Accountgv.RefreshData();
        }

        /// <summary>
        /// Entry point for background threads: the refresh is marshalled to the UI thread with
        /// Invoke, which blocks the caller until it finishes.
        /// </summary>
        public void UpdateDataGridFromThread()
        {
            // Returns early until the grid's handle exists (see SetHandles), because Invoke needs
            // a handle.
            if (PersistentData.AccountsHandleReady == false)
            {
                return;
            }

            // A hidden grid is not refreshed; it is rebound the next time DoKonti runs.
            if (Accountgc.Visible)
            {
                Accountgc.Invoke(new MethodInvoker(RefreshData));
            }
        }

        /// <summary>
        /// Permanently removes one account, allowed only when at most one row is selected; the
        /// focused row is the one deleted.
        /// </summary>
        private void HardDelete()
        {
            var selectedBankAccounts = GetChosenBankAccounts();
            if (selectedBankAccounts.Count > 1)
            {
                return; //-- Not possible without loop               
            }

            if (!DevExpressHelper.GetFocusedRowData(this.Accountgv, out BankAccount ba))
            {
                return;
            }

            if (Dialogs.QuestionBox(Resources.MainForm_HardDelete, Resources.MainForm_Pagestc_SelectedPageChanging_Advarsel,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1) != DialogResult.Yes)
            {
                return;
            }

            var accId = ba.AccountId;

            // Bank-linked accounts need a second yes, confirming the account was removed at the
            // bank data provider; manual accounts skip that question.
            bool result;
            if (!ba.IsManual)
            {
                result = Dialogs.QuestionBox(Resources.MainForm_barButtonItem23_ItemClick_1_Du_skal_have_fjernet_den_tilknyttede_konto_hos_bankdataleverandoren,
                    Resources.MainForm_Pagestc_SelectedPageChanging_Advarsel,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1) == DialogResult.Yes;
            }
            else
            {
                result = true;
            }


            if (!result)
            {
                return;
            }

            try
            {
                // The account's ExternalLinkTableName is passed along with its id. A failure is
                // shown to the user and the refresh chain still runs afterwards.
                BankAccount.HardDeleteAccount(accId, ba.ExternalLinkTableName);
            }
            catch (Exception ex)
            {
                PersistentData.ShowError(ex.Message, true);
            }

            // Standard refresh chain: reload the visible list honouring the "show all" check, let
            // the host update its extra bank data, recheck alarms across all external accounts,
            // then redraw.
            PersistentData.ReLoadVisibleBankAccountList(false, LinkedIdChanged, visallchk.Checked, true);
            _eventHandles.HandleAdditionalBankData(PersistentData.VisibleBankAccountList);
            PersistentData.CheckKontoAlarm(PersistentData.AllExternalAccounts);

            Accountgv.RefreshData();
        }

        /// <summary>
        /// Rereads row values without rebinding; UpdateDataGridFromThread invokes this on the UI
        /// thread.
        /// </summary>
        public void RefreshData()
        {
            Accountgv.RefreshData();
        }

        /// <summary>
        /// Partial refresh used after editing: only the given accounts are refreshed in the visible
        /// list before the host update and alarm check.
        /// </summary>
        private void RefreshAccountList(List<BankAccount> accounts)
        {
            PersistentData.VisibleBankAccountList.RefreshExternalAccounts(accounts);
            _eventHandles.HandleAdditionalBankData(PersistentData.VisibleBankAccountList);
            PersistentData.CheckKontoAlarm(PersistentData.AllExternalAccounts);
        }

        public List<BankAccount> GetChosenBankAccounts()
        {
            return DevExpressHelper.GetSelectedRowsData<BankAccount>(this.GridView);
        }

        /// <summary>
        /// Ordinary delete for one account, with the same confirmations as HardDelete, but it is
        /// blocked when reconciliation mappings or a linked likvidkonto exist.
        /// </summary>
        private void SoftDelete()
        {
            var selectedBankAccounts = GetChosenBankAccounts();
            if (selectedBankAccounts.Count > 1)
            {
                return; //-- Not possible without loop               
            }

            if (!DevExpressHelper.GetFocusedRowData(this.Accountgv, out BankAccount ba))
            {
                return;
            }

            if (Dialogs.QuestionBox(Resources.MainForm_barButtonItem23_ItemClick_1_Du_er_i_gang_med_at_slette_den_markede_konto__Onsker_du_at_slette_kontoen_,
                Resources.MainForm_Pagestc_SelectedPageChanging_Advarsel,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1) != DialogResult.Yes)
            {
                return;
            }

            var accId = ba.AccountId;
            var accName = ba.Name;
            var result = false;
            if (!ba.IsManual)
            {
                if (Dialogs.QuestionBox(Resources.MainForm_barButtonItem23_ItemClick_1_Du_skal_have_fjernet_den_tilknyttede_konto_hos_bankdataleverandoren,
                    Resources.MainForm_Pagestc_SelectedPageChanging_Advarsel,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    result = true;
                }
            }
            else
            {
                result = true;
            }


            if (!result)
            {
                return;
            }

            // Mappings are checked before the likvidkonto test, so an account with both shows only
            // the mappings error.
            var hasMapping = BankTransaction.MappingExists(accId);
            if (hasMapping)
            {
                PersistentData.ShowError(string.Format(Resources.MainForm_barButtonItem23_ItemClick_1_Der_findes_afstemninger_på_konto, accName));
                result = false;
            }

            if (result)
            {
                var existsLikvidKonto = BankAccount.BankAccountHasLikvidKonto(accId);
                if (existsLikvidKonto)
                {
                    PersistentData.ShowError(string.Format(Resources.Der_findes_en_likvidkonto_tilknyttet, accName));
                    result = false;
                }
            }

            if (!result)
            {
                return;
            }


            try
            {
                // An exception is reported and the refresh chain below still runs, so the grid
                // shows what the database now holds.
                BankAccount.DeleteAccount(accId);
            }
            catch (Exception ex)
            {
                PersistentData.ShowError(ex.Message, true);
            }

            PersistentData.ReLoadVisibleBankAccountList(false, LinkedIdChanged, visallchk.Checked, true);
            _eventHandles.HandleAdditionalBankData(PersistentData.VisibleBankAccountList);
            PersistentData.CheckKontoAlarm(PersistentData.AllExternalAccounts);

            Accountgv.RefreshData();
        }

        /// <summary>
        /// Shared refresh for most actions. The list is reloaded from storage only when forceUpdate
        /// is true or the visible list is empty; otherwise the current list is just rebound.
        /// </summary>
        private void DoKonti(int selectedAccountId, bool forceUpdate = false)
        {
            if (forceUpdate || !PersistentData.VisibleBankAccountList.Any())
            {
                PersistentData.ReLoadVisibleBankAccountList(false, LinkedIdChanged, this.ShowAll, true);
                _eventHandles.HandleAdditionalBankData(PersistentData.VisibleBankAccountList);
                PersistentData.CheckKontoAlarm(PersistentData.AllExternalAccounts);
            }

            RefreshAccounts();

            // Focuses the row by linked account id after rebinding; -1 leaves the focus where the
            // rebinding put it.
            this.SelectedAccountId = selectedAccountId;

            // Lets the host restart or stop its timers for the newly focused account.
            _eventHandles.ToggleTimers();
        }

        /// <summary>
        /// Records the likvidkonto under the bank account's provider name, with the registration
        /// and account numbers and text from the dialog.
        /// </summary>
        private static void CreateLikvidKontoInDb(LikvidDlg likvidDialog, BankAccount ba)
        {
            BoligHelper.CreateLikvidKontoInDb(ba.ProviderName, 
                likvidDialog.FinselskabNr, likvidDialog.Art, 
                likvidDialog.RegNr, likvidDialog.KontoNr, likvidDialog.LikvidTekst);
        }

        /// <summary>
        /// Genrerer en tekst til brug for mail og udklipsholder
        /// </summary>
        private string BuildBody(List<BankAccount> bankAccounts)
        {
            // Lines are joined with URL-encoded CRLF (%0D%0A) so the text can go straight into a
            // mailto body; the clipboard export decodes it back.
            var body = new StringBuilder();

            foreach (var ba in bankAccounts)
            {
                try
                {
                    // One line per account, for example "P (12) : 1234-5678 [Type] (7) BD:… BA:…";
                    // a missing sync date prints as DateTime.MinValue.
                    body.Append(string.Format("{0} ({1}) : {2}-{3} [{4}] ({5}) BD:{6} BA:{7}%0D%0A",
                        ba.ProviderId,
                        ba.AccountId,
                        ba.BankCode,
                        ba.AccountNumber,
                        ba.Type,
                        ba.Id,
                        ba.LastBankSync ?? DateTime.MinValue,
                        ba.LastSyncronized ?? DateTime.MinValue));
                }
                catch
                {
                }
            }

            body.Append("%0D%0A");
            body.Append("%0D%0A");
            body.Append("User:%20");
            body.Append(SystemData.Instance.ActiveUser.UserInit);
            body.Append("%0D%0A");
            body.Append("Database:%20");
            // Spaces in the "DbId (database)" part are encoded as %20 for the URL.
            body.Append((SystemData.Instance.DbId + " (" + SystemData.Instance.ValdafenDb.Database + ")").Replace(" ", "%20"));
            body.Append("%0D%0A");
            body.Append("Version:%20");
            body.Append(PersistentData.GetVersionText());

            // The standard mail line is added only when a standard mail is set.
            if (string.IsNullOrWhiteSpace(SystemData.Instance.SystemSetting.StandardMail))
            {
                return body.ToString();
            }

            body.Append("%0D%0A");
            body.Append("Standardmail:%20");
            body.Append(SystemData.Instance.SystemSetting.StandardMail);

            return body.ToString();
        }

        /// <summary>
        /// Generere en mail from en Url-template tekst
        /// </summary>
        private string BuildMailTemplate(List<BankAccount> bankAccounts)
        {
            // Opens the URL with the support address and a fixed subject; the body starts with one
            // blank line before the account lines.
            var body = new StringBuilder("mailto:" + SystemData.Instance.SupportMailadress + "?subject=Support Bankafstemning");
            body.Append("&body=");
            body.Append("%0D%0A");

            body.Append(BuildBody(bankAccounts));
            return body.ToString();
        }

        private void Accountgv_MailExport(object sender, EventArgs e)
        {
            var bankAccounts = GetChosenBankAccounts();
            if (!bankAccounts.Any())
            {
                return;
            }

            // The finished mailto URL is started with Process.Start; nothing happens when no rows
            // are selected.
            System.Diagnostics.Process.Start(BuildMailTemplate(bankAccounts));
        }

        private void Accountgv_ClipboardExport(object sender, EventArgs e)
        {
            var bankAccounts = GetChosenBankAccounts();
            if (!bankAccounts.Any())
            {
                return;
            }

            // Decodes only the two escapes BuildBody writes, %0D%0A and %20, so the clipboard gets
            // readable text.
            Clipboard.SetText(BuildBody(bankAccounts).Replace("%0D%0A", Environment.NewLine).Replace("%20", " "));
        }

        private void Accountgv_ExcelExport(object sender, EventArgs e)
        {
            DevExpressHelper.ExportViewToExcel(this.Accountgv);
        }

        /// <summary>
        /// Starts a fresh connection flow; ReattachAccountBtn uses the same flow with another
        /// window title.
        /// </summary>
        private void AttachNewAccountBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            HandleNewAccounts(Resources.MainForm_OpretKonti);
        }


        private void AdmAccountBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Always opens the hub URL outside the internal browser, because useSettings is false.
            HandleBrowserCall(PersistentData.GetHubUrl(), admaccountbtn.Caption, false);
        }

        private void ReattachAccountBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            HandleNewAccounts(Resources.MainForm_Genopret);
        }

        /// <summary>
        /// Async void as an event handler; holding Ctrl at click time asks for a full
        /// synchronisation.
        /// </summary>
        private async void ActivateSyncBtn_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            await DoForceBankSync(ModifierKeys.HasFlag(Keys.Control));
        }

        /// <summary>
        /// The user setting UseInternalBrowser chooses the path: a modal embedded browser, or an
        /// external browser polled by externalconnectTimer.
        /// </summary>
        public void HandleNewAccounts(string title)
        {
            if (SystemData.Instance.UserSettings.UseInternalBrowser)
            {
                HandleNewAccountsInternal(title);
            }
            else
            {
                HandleNewAccountsExternal();
            }
        }

        /// <summary>
        /// Nothing happens when no bank data API is configured.
        /// </summary>
        private void HandleNewAccountsExternal()
        {    
            if (PersistentData.BankDataApi == null)
            {
                return;
            }

            // This start time is what the timer compares against to stop polling after five
            // minutes.
            PersistentData.StartTimeExternalBrowserAddAccount = DateTime.Now;
            // An earlier external attempt is stopped and reused instead of replaced; the first
            // call creates it.
            if (PersistentData.ExternalBrowserAddAccount != null)
            {
                PersistentData.ExternalBrowserAddAccount.Stop();
            }
            else
            {
                PersistentData.ExternalBrowserAddAccount = new ExternalBrowserAddAccount(PersistentData.BankDataApi);
            }

            PersistentData.ExternalBrowserAddAccount.TryConnect();
            // Polls every 500 ms (designer interval) for the code the external flow receives.
            externalconnectTimer.Start();
        }

        private void HandleNewAccountsInternal(string title)
        {
            if (PersistentData.BankDataApi == null)
            {
                return;
            }

            try
            {
                // The standard mail, when set, is passed to the authentication URL; otherwise an
                // empty string.
                var defaltmail = "";
                if (!string.IsNullOrWhiteSpace(SystemData.Instance.SystemSetting.StandardMail))
                {
                    defaltmail = SystemData.Instance.SystemSetting.StandardMail;
                }

                // Holding Ctrl sends an empty consent id instead of the user's stored ConsentId.
                var aa = new AddAccountForm(PersistentData.BankDataApi.RequestAuthenticationUrl(defaltmail, ModifierKeys.HasFlag(Keys.Control) ? "" : SystemData.Instance.ActiveUser.ConsentId), PersistentData.BankDataApi.RedirectUrl,
                    title, true);

                // Cancelling the dialog ends the flow without exchanging a code or synchronising.
                if (aa.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                var browserresult = aa.Code;

                // The code returned by the browser is exchanged for a token before accounts are
                // synchronised; any failure in these steps is shown as an error.
                PersistentData.BankDataApi.GetTokenFromCodeViia(browserresult);

                AutoSynchronizeAccount();
            }
            catch (Exception ex)
            {
                PersistentData.ShowError(ex.Message, true);
            }
        }


        /// <summary>
        /// Refreshes account status from the bank provider on a thread-pool thread so the UI stays
        /// responsive, then reports failures by user type.
        /// </summary>
        private async Task UpdateBankAccountStatus()
        {
            _eventHandles.StartWorkingDescriptionCaption(Resources.MainForm_SynkMyAccount_Henter_data___, Resources.MainForm_SynkMyAccount_Vent_venligst);
            try
            {
                var result = await Task.Run(() =>
                {
                    return PersistentData.BankDataApi.SynchronizeBankAccountsFromViia(PersistentData.VisibleBankAccountList);
                });

                switch (result)
                {
                    case ApiGateway.SyncResult.ConnectionError:
                        // Connect users may restart the connection flow; other users are told to
                        // contact the person responsible for the bank.
                        if (SystemData.Instance.ActiveUser.IsConnectUser)
                        {
                            if (Dialogs.QuestionBox(Resources.MainForm_barButtonItem19_ItemClick_Login_fejlede__ønsker_du_at_opdatere_tilknyttede_konti__,
                                Resources.MainForm_SynkMyAccount_Fejl_ved_hent___, MessageBoxButtons.OKCancel, MessageBoxIcon.Question,
                                MessageBoxDefaultButton.Button1) == DialogResult.OK)
                            {
                                this.HandleNewAccounts(Resources.MainForm_Genopret);
                                return;
                            }
                        }
                        else
                        {
                            PersistentData.ShowError(Resources.MainForm_barButtonItem19_ItemClick_Login_til_bank_fejlede__kontakt_bankansvarlig__, true,
                                Resources.MainForm_SynkMyAccount_Fejl_ved_hent___);
                        }

                        break;
                    case ApiGateway.SyncResult.Failed:
                        PersistentData.ShowError(Resources.MainForm_barButtonItem19_ItemClick_Login_til_bank_fejlede__kontakt_bankansvarlig__, true,
                            Resources.MainForm_SynkMyAccount_Fejl_ved_hent___);
                        break;
                    default:
                        // Success returns here, yet the finally block still runs, so every outcome
                        // reloads the list, stops the busy indicator, redraws and sets the
                        // "updated" status.
                        return;//-- Ingen fejl var der
                }
            }
            finally
            {
                // This reload passes false for the "show all" argument, unlike DoKonti, which
                // passes the check item's state.
                PersistentData.ReLoadVisibleBankAccountList(false, LinkedIdChanged, false, true);
                _eventHandles.HandleAdditionalBankData(PersistentData.VisibleBankAccountList);
                _eventHandles.StopWorking();
                Accountgv.RefreshData();
                _eventHandles.SetStatusLbl(Resources.MainForm_SynkMyAccount_Data_opdateret, true);
            }
        }

        /// <summary>
        /// fullSync comes from Ctrl at click time. The bank call may return a URL when accounts
        /// need attention at the bank.
        /// </summary>
        private async Task DoForceBankSync(bool fullSync)
        {
            _eventHandles.StartWorkingDescriptionCaption(Resources.MainForm_DoForceBankSync_Henter_kontostatus, Resources.MainForm_DoForceBankSync_Banksynkronisering___);

            string url;
            try
            {
                var usrHlp = new UserHandler(SystemData.Instance.ValdafenDb);
                var users = usrHlp.GetAccessUsers();
                // With no access users found the sync is not attempted: connect users are offered
                // the new-account flow, others get an error. Either return still runs the finally
                // block.
                if (!users.Any())
                {
                    if (SystemData.Instance.ActiveUser.IsConnectUser)
                    {
                        if (Dialogs.QuestionBox(Resources.ConnectionErrors,
                            Resources.ConnectionErrors_title, MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                        {
                            HandleNewAccounts(Resources.MainForm_OpretKonti);
                            return;
                        }
                    }
                    else
                    {
                        PersistentData.ShowError(Resources.ConnectionErrors1, true,
                            Resources.ConnectionErrors_title);
                    }

                    return;
                }

                url = await Task.Run(() =>
                {
                    return PersistentData.BankDataApi.SynkAccountViia(SystemData.Instance.ActiveUser.DsGruppeid, fullSync);
                });
            }
            finally
            {
                // The busy indicator is stopped before any question is shown, so it does not stay
                // up behind the dialog.
                _eventHandles.StopWorking();
            }

            // The URL is opened only when non-empty, the user is a connect user and they answer
            // yes; HandleBrowserCall then follows the internal-browser setting.
            if (!string.IsNullOrWhiteSpace(url) && SystemData.Instance.ActiveUser.IsConnectUser && Dialogs.QuestionBox(Resources.Konti_Skal_opdateres_text,
                Resources.Konti_Skal_opdateres, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                HandleBrowserCall(url, Resources.Konti_Skal_opdateres_text);
            }
        }

        /// <summary>
        /// Called on each timer tick: false until the external flow has received a code; once it
        /// has, the code is exchanged for a token and the accounts are synchronised without the
        /// progress caption.
        /// </summary>
        private bool CheckCodeExternal()
        {
            if (string.IsNullOrEmpty(PersistentData.ExternalBrowserAddAccount.Code))
            {
                return false;
            }

            var browserresult = PersistentData.ExternalBrowserAddAccount.Code;

            PersistentData.BankDataApi.GetTokenFromCodeViia(browserresult);

            AutoSynchronizeAccount(false);
            return true;
        }


        /// <summary>
        /// The internal form is used only when both the user setting and useSettings are true;
        /// otherwise the URL is started with Process.Start.
        /// </summary>
        private void HandleBrowserCall(string url, string caption, bool useSettings = true)
        {
            if (SystemData.Instance.UserSettings.UseInternalBrowser & useSettings)
            {
                var aa = new AddAccountForm(url, PersistentData.BankDataApi.RedirectUrl, caption, false);

                aa.Show(); //-- Vi kan derfor ikke bruge using
            }
            else
            {
                System.Diagnostics.Process.Start(url);
            }
        }

        private void ExternalConnectTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so a slow code exchange cannot overlap the next tick; restarted only
            // while still waiting.
            externalconnectTimer.Stop();
            if (CheckCodeExternal())
            {
                return;
            }


            // Gives up after five minutes; for example a start at 10:00 and a tick at 10:05:30 is
            // 5.5 minutes, so polling ends without a connection.
            if ((DateTime.Now - PersistentData.StartTimeExternalBrowserAddAccount).TotalMinutes > 5)
            {
                return;
            }

            externalconnectTimer.Start();
        }

        /// <summary>
        /// Automatisk synkronesering af konti
        /// </summary>
        public void AutoSynchronizeAccount(bool showProgressBar = true)
        {
            // Does nothing unless the system setting SyncAccountsOnStart is on, even when called
            // right after a new connection.
            if (!SystemData.Instance.SystemSetting.SyncAccountsOnStart)
            {
                return;
            }

            // showProgressBar only controls the descriptive caption; StartWorking is called in
            // either case.
            if (showProgressBar)
            {
                _eventHandles.StartWorkingDescriptionCaption(Resources.MainForm_HandleNewAccountsInternal_Vent_venligst, Resources.MainForm_StartWorking_Henter_data___);
            }

            _eventHandles.StartWorking();
            try
            {
                // Connects and fetches transactions from the reconciliation start date; reserved
                // postings are included only when the ReserveredePoster setting is off, together
                // with the duplicate-handling, auto-mark and smart-fetch settings.
                var result = PersistentData.BankDataApi.ConnectToAccountFromViia(PersistentData.AfstemFromDate,
                    !SystemData.Instance.SystemSetting.ReserveredePoster,
                    Translator.Instance, 
                    SystemData.Instance.SystemSetting.HandleDoubleTransactions,
                    SystemData.Instance.SystemSetting.AutoMarkLevels, SystemData.Instance.SystemSetting.SmartFetch);
                // A result with errors is listed in the info dialog; a null result is treated as
                // no errors.
                if (result != null && result.HasError())
                {
                    InfoMessageUc.ShowInfoDialog(Resources.Program_Main_BankAccountSynk, result);
                }
            }
            finally
            {
                _eventHandles.StopWorking();
                PersistentData.ReLoadVisibleBankAccountList(false, LinkedIdChanged, false, false);
                _eventHandles.HandleAdditionalBankData(PersistentData.VisibleBankAccountList);
                // Auto-merging runs after the reload so it works on the freshly loaded accounts,
                // then the grid is redrawn.
                PersistentData.AccountMergeHelper.AutoMergeAccounts();
                Accountgv.RefreshData();
            }

            // Outside the finally block, so the alarm check runs only when the synchronisation did
            // not throw.
            PersistentData.CheckKontoAlarm(PersistentData.AllExternalAccounts);
        }

        /// <summary>
        /// Callback passed to ReLoadVisibleBankAccountList; when a BankAccount reports a change in
        /// its linked id, the two values from the tuple are written into the external account list.
        /// </summary>
        private void LinkedIdChanged(object sender, Tuple<int?, int?> data)
        {
            if (!(sender is BankAccount be))
            {
                return;
            }

            PersistentData.AllExternalAccounts.SetMappedInfo(be.GetAccountData, data.Item1, data.Item2);
        }

        /// <summary>
        /// Runs the same auto-merge as synchronisation does, on demand, and reports it in the
        /// status label.
        /// </summary>
        private void barButtonItem39_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PersistentData.AccountMergeHelper.AutoMergeAccounts();
            Accountgv.RefreshData();
            _eventHandles.SetStatusLbl(Resources.MainForm_AutoMergeAccounts_Konti_automatched, true);
        }

        /// <summary>
        /// Reapplies the chosen layout, also after it was changed by hand.
        /// </summary>
        private void barButtonItem19_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PersistentData.GridLayoutHelper.ApplyGridLayout(Accountgv, GetSelectedLayout());
        }


        /// <summary>
        /// Async void handler that awaits the status refresh so its dialogs and cleanup run in
        /// order.
        /// </summary>
        private async void barButtonItem5_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            await UpdateBankAccountStatus();
        }

        private void BtnKontiGemChanges_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Moving focus one row away and back makes the grid close the in-place editor and
                // commit the focused row before the duplicate check. Handles below 1 move forward
                // (0 → 1 → 0), others move back (5 → 4 → 5).
                var currOwner = Accountgv.FocusedRowHandle;
                if (currOwner < 1)
                {
                    Accountgv.FocusedRowHandle = Accountgv.FocusedRowHandle + 1;
                    Accountgv.FocusedRowHandle = currOwner;
                }
                else
                {
                    Accountgv.FocusedRowHandle = Accountgv.FocusedRowHandle - 1;
                    Accountgv.FocusedRowHandle = currOwner;
                }

                // Saving is blocked while any likvidkonto is linked to more than one bank account;
                // each conflict becomes one error listing the linked accounts.
                var duplicates = PersistentData.VisibleBankAccountList.HasDuplicateConnection();
                if (duplicates.Any())
                {
                    var errors = new UserMessages();
                    foreach (var duplicate in duplicates)
                    {
                        // Duplicate keys whose account is not in the external list are skipped and
                        // get no message.
                        var acc = PersistentData.AllExternalAccounts.Find(i => i.AccountId == duplicate.Key);
                        if (acc == null)
                        {
                            continue;
                        }

                        var errormsgsb = new StringBuilder();
                        errormsgsb.AppendLine(string.Format(Resources.MainForm_BtnKontiGemÆndringer_ItemClick_Likvidkonto___0___er_tilknyttet_flere_bankkonti, acc.Name));
                        foreach (var bac in duplicate.Value)
                        {
                            errormsgsb.AppendLine($"{bac.ProviderName}: {bac.Name} ({bac.BankCode}-{bac.AccountNumber})");
                        }
                        errors.AddError(acc.Name, errormsgsb.ToString(), -1 );
                    }

                    InfoMessageUc.ShowInfoDialog(Resources.MainForm_BtnKontiGemÆndringer_ItemClick_Opsatningsfejl, errors);
                }
                else
                {
                    // Without conflicts the merges are stored and the grid is fully reloaded.
                    PersistentData.VisibleBankAccountList.UpdateAccountsMerge();
                    this.DoKonti(-1, true);
                }
            }
            catch (Exception ex)
            {
                PersistentData.ShowError(ex.Message, true);
            }
        }


        /// <summary>
        /// Creates a likvidkonto for the single focused bank account, prefilling the dialog with
        /// its bank code and account number.
        /// </summary>
        private void barButtonItem53_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var selectedBankAccounts = GetChosenBankAccounts();
            if (selectedBankAccounts.Count > 1)
            {
                return; //-- Not possible without loop               
            }

            if (!DevExpressHelper.GetFocusedRowData(this.Accountgv, out BankAccount ba))
            {
                return;
            }

            var likvidDialog = new LikvidDlg(ba) { RegNr = ba.BankCode, KontoNr = ba.AccountNumber };

            if (likvidDialog.ShowDialog() == DialogResult.OK)
            {
                CreateLikvidKonto(likvidDialog, ba);
            }
        }

        /// <summary>
        /// Edits only the likvid status of the likvidkonto linked to the focused row; rows with no
        /// link, or whose link is not found, are ignored.
        /// </summary>
        private void barButtonItem55_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var selectedBankAccounts = GetChosenBankAccounts();
            if (selectedBankAccounts.Count > 1)
            {
                return; //-- Not possible without loop               
            }

            if (!DevExpressHelper.GetFocusedRowData(this.Accountgv, out BankAccount ba))
            {
                return;
            }

            if (!ba.LinkedAccountId.HasValue)
            {
                return;
            }

            var account = PersistentData.IdToExternalAccount(ba.LinkedAccountId);
            if (account is null)
            {
                return;
            }

            var ashowdlg = new AccountSettingsDlg(account);
            if (ashowdlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // The status is written to the external account, the database and the grid row, so the
            // display agrees before DoKonti refreshes it.
            account.LikvidStatus = ashowdlg.LikvidStatus;
            BoligHelper.UpdateLikvidKontoStatus(account.LikvidStatus, account.AccountId);
            ba.LikvidStatus = account.LikvidStatus;

            DoKonti(-1);
        }

        /// <summary>
        /// Changing "show all" forces a reload, since the visible list depends on it.
        /// </summary>
        private void VisAllChk_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            DoKonti(-1, true);
        }

        private void barButtonItem56_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                //-- Skal vi også opdatere connect data ? ctrl + refresh
                if (ModifierKeys.HasFlag(Keys.Control))
                {
                    // The Ctrl path runs only when a reconciliation account is chosen; it
                    // refreshes all tokens for the user's group and then starts a full data
                    // synchronisation.
                    if (PersistentData.AfstemChosenAccount != null)
                    {
                        _eventHandles.StartWorking();
                        try
                        {
                            PersistentData.BankDataApi.RefreshAllTokens(SystemData.Instance.ActiveUser.DsGruppeid, true);

                            // The task is not awaited, so the finally block and the reload after
                            // it do not wait for the synchronisation.
                            Task.Run(() =>
                            {
                                PersistentData.BankDataApi.SynchronizeDataFromViiaDataByGroupFromViia(PersistentData.AfstemFromDate, 
                                    SystemData.Instance.ActiveUser.DsGruppeid,
                                    !SystemData.Instance.SystemSetting.ReserveredePoster, 
                                    false, 
                                    Translator.Instance, 
                                    SystemData.Instance.SystemSetting.HandleDoubleTransactions,
                                    SystemData.Instance.SystemSetting.AutoMarkLevels, SystemData.Instance.SystemSetting.SmartFetch);
                            });
                        }
                        finally
                        {
                            _eventHandles.StopWorking();
                            PersistentData.ReLoadVisibleBankAccountList(false, LinkedIdChanged, false, true);
                            _eventHandles.HandleAdditionalBankData(PersistentData.VisibleBankAccountList);
                            Accountgv.RefreshData();
                        }
                    }
                }

                // Every click ends with an alarm check and a forced reload, with or without Ctrl.
                PersistentData.CheckKontoAlarm(PersistentData.AllExternalAccounts);
                DoKonti(-1, true);
            }
            catch
            {
            }
        }

        private void barButtonItem71_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // A manual account is created from the likvid status list; the grid is reloaded only
            // if the dialog reports success.
            if (CreateManualAccountDlg.Execute(PersistentData.LikvidStatusList))
            {
                DoKonti(-1, true);
            }
        }


        /// <summary>
        /// Shared by the button and Shift+F9: Ctrl gives a hard delete, but only for users with
        /// CanHardDelete; otherwise a soft delete.
        /// </summary>
        private void barButtonItem68_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (ModifierKeys.HasFlag(Keys.Control) && SystemData.Instance.ActiveUser.CanHardDelete)
            {
                HardDelete();
            }
            else
            {
                SoftDelete();
            }
        }

        private void barButtonItem43_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var layout = GetSelectedLayout();
            if (layout == null)
            {
                return;
            }

            // Nothing changes if the helper reports the deletion failed.
            if (!PersistentData.GridLayoutHelper.DeleteGridLayout(layout))
            {
                return;
            }

            // Cleared before reloading so LoadGridLayouts takes its default-selection branch
            // instead of keeping the deleted layout.
            layoutcbe.EditValue = null;
            LoadGridLayouts(null);
        }

        private void barButtonItem44_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The saved layout is passed back in so the reload selects it by name.
            var savedLayout = PersistentData.GridLayoutHelper.SaveGridLayout(Accountgv, @"mainform", this.GetSelectedLayout());
            LoadGridLayouts(savedLayout);

        }

        private void layoutcb_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while LoadGridLayouts is refilling the combo, which applies the layout
            // itself at the end.
            if (!PersistentData.LoadingLayouts)
            {
                PersistentData.GridLayoutHelper.ApplyGridLayout(Accountgv, GetSelectedLayout());
            }
        }

        /// <summary>
        /// Imports a layout from a file straight into the grid without adding it to the stored
        /// list.
        /// </summary>
        private void barButtonItem45_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PersistentData.GridLayoutHelper.LoadGridLayoutFromFile(Accountgv);
        }

        private void barButtonItem46_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            PersistentData.GridLayoutHelper.SaveGridLayoutToFile(Accountgv);
        }

        private void Accountgv_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            // Runs on every focus change, including those made by rebinding and by
            // SelectedAccountId.
            this._eventHandles.ToggleTimers();
            this.HandleButtons();
        }

        /// <summary>
        /// The likvidkonto group is shown only when the focused row's reconciliation type is
        /// LikvidKonto.
        /// </summary>
        private void HandleButtons()
        {
            var selectedBankAccounts = GetChosenBankAccounts();
            // With several rows selected, or none focused, the group keeps whatever visibility it
            // had.
            if (selectedBankAccounts.Count > 1)
            {
                return; //-- Not possible without loop               
            }

            if (!DevExpressHelper.GetFocusedRowData(this.Accountgv, out BankAccount ba))
            {
                return;
            }

            likvidrg.Visible = ba.ReconciliationType == ReconType.LikvidKonto;
        }

        private void Accountgv_DoubleClick(object sender, EventArgs e)
        {
            EditAccount();
        }

        private void Accountgv_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // Appends items to the grid's own context menu; a null menu is left alone.
            if (e?.Menu == null)
            {
                return;
            }

            // Each item's Tag holds the view that raised the menu, so the handlers can tell where
            // it came from.
            DXMenuItem m = new DXMenuItem(Resources.MainForm_ExternalTransgv_PopupMenuShowing_Exporter_til_Excel,
                Accountgv_ExcelExport) { BeginGroup = true, Tag = sender};
            e.Menu.Items.Add(m);

            m = new DXMenuItem(Resources.MainForm_ExternalTransgv_PopupMenuShowing_Exporter_til_Supportmail, Accountgv_MailExport) { Tag = sender };
            e.Menu.Items.Add(m);

            m = new DXMenuItem(Resources.PageAccounts_Accountgv_PopupMenuShowing_Copy_information, Accountgv_ClipboardExport) { Tag = sender, };
            e.Menu.Items.Add(m);


            m = new DXMenuItem(Resources.MainForm_ShowDetails, ShowDetails) { BeginGroup = true, Tag = sender };
            e.Menu.Items.Add(m);
            // The contacts item is added only when address functions are configured.
            if (!SystemData.Instance.SystemSetting.AdressFunctions.Any())
            {
                return;
            }

            m = new DXMenuItem(Resources.MainForm_ShowContacts, ShowContacts) { Tag = sender };
            e.Menu.Items.Add(m);
        }

        private void barButtonItem13_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            EditAccount();
        }

        /// <summary>
        /// Opens the account follow-up view through PersistentData, passing true.
        /// </summary>
        private void barButtonItem12_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            BankAfstemningUI.Cache.PersistentData.ShowAccountFollowUp(true);
        }
    }
}
