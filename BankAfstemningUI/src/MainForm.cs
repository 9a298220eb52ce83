/*
 * Hosts the main window's settings, FAQ and skin handling and connects the rest of the program to
 * it. The settings and FAQ pages are rebuilt on demand: each time, a new user control replaces
 * whatever the tab page held before. Saving or cancelling in those controls calls back into the
 * form, which reloads shared state from the SystemData.Instance and PersistentData singletons and
 * then reapplies it to the skin, grids, header buttons and ribbon. SetEventHandles publishes form
 * methods through the static EventHandlers slots so other components can call the form.
 * SetVisibleCore keeps the window hidden until PersistentData.AllowShowDisplay is set.
 */
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Components;
using BankAfstemningUI.UiHelper;
using BankFileParser;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using KonvBririZaToolbox;
using Microsoft.Toolkit.Uwp.Notifications;
using ModuleCallerToolbox;
using ModuleCallerToolbox.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.ButtonPanel;
using DevExpress.XtraEditors.ButtonsPanelControl;
using DevExpress.XtraEditors.Repository;
using KonvToolbox;
using PaymentForManager = ModuleCallerToolbox.Entities.PaymentForManager;

namespace BankAfstemningUI;

public partial class MainForm : DevExpress.XtraBars.Ribbon.RibbonForm
{
    private bool _updatePending = false;
    private Cache.PersistentData.Pages _lastPage = Cache.PersistentData.Pages.None;
    private int _bankUpdateCount = 0;
    private int _bogholdUpdateCount = 0;
    private bool _internalCheck = false;

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
    private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
    private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
    private System.Windows.Forms.Label label1;
    private DevExpress.XtraBars.DefaultBarAndDockingController defaultBarAndDockingController1;
    private DevExpress.XtraBars.BarStaticItem usernamelbl;
    private DevExpress.XtraBars.BarStaticItem versionlbl;
    private DevExpress.XtraBars.BarStaticItem DatabaseIdlbl;
    private DevExpress.XtraTab.XtraTabPage afstemtp;
    private DevExpress.XtraEditors.GroupControl externalgc;
    private DevExpress.XtraGrid.GridControl ExternalTransgc;
    /// <summary>
    /// HandleUserSettings switches this grid between checkbox row selection and plain row
    /// selection, in step with BankTransgv.
    /// </summary>
    private DevExpress.XtraGrid.Views.Grid.GridView ExternalTransgv;
    private DevExpress.XtraEditors.SplitterControl splitterControl2;
    /// <summary>
    /// HandleUserSettings looks among this group's custom header buttons for the one whose Tag
    /// converts to 2. It drives that button's visibility and checked state from the duplicate
    /// settings.
    /// </summary>
    private DevExpress.XtraEditors.GroupControl banktranslistgc;
    private DevExpress.XtraGrid.GridControl BankTransgc;
    /// <summary>
    /// Gets the same selection mode and click-outside behaviour as ExternalTransgv, so the two
    /// transaction grids always select rows the same way.
    /// </summary>
    private DevExpress.XtraGrid.Views.Grid.GridView BankTransgv;
    private DevExpress.XtraEditors.SplitterControl afstemaccountsc;
    /// <summary>
    /// HandleUserSettings syncs the custom header button on this group whose Tag converts to 1 with
    /// the SkjulAfstemte setting.
    /// </summary>
    private DevExpress.XtraEditors.GroupControl afstemaccountgc;
    private DevExpress.XtraGrid.GridControl EAgc;
    private DevExpress.XtraGrid.Views.Grid.GridView EAgv;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    private DevExpress.XtraGrid.Views.Grid.GridView finposgv;
    private DevExpress.XtraTab.XtraTabPage kontitp;
    private DevExpress.XtraTab.XtraTabPage velkomsttp;
    private DevExpress.XtraTab.XtraTabControl pagestc;
    private DevExpress.XtraBars.BarButtonItem barButtonItem4;
    private DevExpress.XtraBars.BarButtonItem barButtonItem1;
    private DevExpress.XtraBars.BarButtonItem barButtonItem2;
    private DevExpress.XtraBars.BarButtonItem barButtonItem3;
    private System.ComponentModel.BackgroundWorker backgroundWorker1;
    private DevExpress.XtraEditors.PanelControl panelControl2;
    private DevExpress.XtraEditors.PanelControl panelControl1;
    private DevExpress.XtraEditors.LabelControl Ultimolbl;
    private DevExpress.XtraEditors.LabelControl Ultimotxtlbl;
    private DevExpress.XtraEditors.LabelControl primolbl;
    private DevExpress.XtraEditors.LabelControl primotextlbl;
    private DevExpress.XtraGrid.Views.Grid.GridView Matchgv;
    private DevExpress.XtraBars.BarButtonItem savelayoutbtn;
    private DevExpress.XtraBars.BarButtonItem restorelayoutbtn;
    private DevExpress.XtraEditors.PanelControl panelControl4;
    private DevExpress.XtraEditors.LabelControl Ultimobanklbl;
    private DevExpress.XtraEditors.LabelControl Ultimotxtbanklbl;
    private DevExpress.XtraEditors.PanelControl panelControl5;
    private DevExpress.XtraEditors.LabelControl primolblbank;
    private DevExpress.XtraEditors.LabelControl primotextbanklbl;
    private DevExpress.XtraTab.XtraTabPage afstemraptp;
    private System.Windows.Forms.Timer statustimer;
    private DevExpress.XtraBars.BarStaticItem statuslbl;
    private DevExpress.XtraBars.BarStaticItem synctext;
    private DevExpress.XtraBars.BarStaticItem barStaticItem1;
    private DevExpress.Utils.WorkspaceManager workspaceManager1;
    private System.Windows.Forms.Timer startupTimer;
    private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar1;
    private DevExpress.XtraBars.BarStaticItem statusboghold;
    private DevExpress.XtraBars.BarStaticItem sumbogholdantal;
    private DevExpress.XtraBars.BarStaticItem sumboghold;
    private DevExpress.XtraBars.BarHeaderItem barHeaderItem1;
    private DevExpress.XtraEditors.CheckButton checkButton1;
    private DevExpress.XtraBars.BarButtonItem barButtonItem24;
    private DevExpress.XtraBars.BarButtonItem barButtonItem25;
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
    private System.Windows.Forms.OpenFileDialog openFileDialog1;
    private DevExpress.XtraBars.BarButtonItem barButtonItem27;
    private DevExpress.XtraBars.BarButtonItem barButtonItem28;
    private DevExpress.XtraBars.BarButtonItem barButtonItem29;
    private DevExpress.Utils.ToolTipController toolTipController1;
    private DevExpress.XtraEditors.PanelControl accountcontrolpnl;
    private DevExpress.XtraEditors.LabelControl checkRemaining;
    private DevExpress.XtraBars.Docking.DockManager dockManager1;
    private DevExpress.XtraBars.Docking.DockPanel dockPanel;
    private DevExpress.XtraBars.Docking.ControlContainer dockPanel2_Container;
    private DevExpress.XtraBars.Docking.ControlContainer dockPanel1_Container;
    private DevExpress.XtraBars.Docking.DockPanel dockPanel1;
    private DevExpress.XtraEditors.PanelControl leftpanel;
    private DevExpress.XtraEditors.PanelControl leftpaneltop;
    private DevExpress.XtraEditors.SeparatorControl separatorControl2;
    private BankAfstemningUI.Components.TabButtonUc tabButtonUc4;
    private BankAfstemningUI.Components.TabButtonUc tabButtonUc3;
    private BankAfstemningUI.Components.TabButtonUc BtnKonti;
    private BankAfstemningUI.Components.TabButtonUc tabButtonUc1;
    private DevExpress.XtraEditors.PanelControl panelControl14;
    private DevExpress.XtraBars.Ribbon.RibbonControl afstemningribboncontorl;
    private DevExpress.XtraBars.BarButtonItem barButtonItem86;
    private DevExpress.XtraBars.BarButtonItem barButtonItem88;
    private DevExpress.XtraBars.BarButtonItem barButtonItem89;
    private DevExpress.XtraBars.BarButtonItem autoafstembtn;
    private DevExpress.XtraBars.BarButtonItem BtnAfstemningOpretKladdelinje;
    private DevExpress.XtraBars.BarButtonItem BtnAfstemningOpdater;
    private DevExpress.XtraBars.BarButtonItem barButtonItem105;
    private DevExpress.XtraBars.BarButtonItem barButtonItem106;
    private DevExpress.XtraBars.BarButtonItem BtnAfstemningAutoOpretKladdelinje;
    private DevExpress.XtraBars.BarButtonItem bankopdaterbtn;
    private DevExpress.XtraBars.BarButtonItem barButtonItem113;
    private DevExpress.XtraBars.BarButtonItem importbankfilbtn;
    private DevExpress.XtraBars.BarButtonItem barButtonItem124;
    private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage3;
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup Afstemrpg;
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup9;
    private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit1;
    private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit2;
    private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit1;
    private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit3;
    private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit4;
    private DevExpress.XtraEditors.Repository.RepositoryItemPictureEdit repositoryItemPictureEdit1;
    private DevExpress.XtraBars.BarEditItem fromDate;
    private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit5;
    private DevExpress.XtraBars.BarEditItem toDate;
    private DevExpress.XtraEditors.Repository.RepositoryItemDateEdit repositoryItemDateEdit6;
    private DevExpress.XtraBars.BarButtonItem barButtonItem7;
    private DevExpress.XtraBars.BarButtonItem Kontifane;
    private DevExpress.XtraBars.BarButtonItem Afstemfane;
    private DevExpress.XtraBars.BarButtonItem rapportfane;
    private DevExpress.XtraBars.BarButtonItem barButtonItem8;
    private DevExpress.XtraBars.BarButtonItem barButtonItem9;
    private DevExpress.Utils.Animation.TransitionManager transitionManager1;
    private DevExpress.Utils.Animation.TransitionManager transitionManager2;
    private DevExpress.XtraEditors.LabelControl accounttitlelbl;
    private BankAfstemningUI.Components.TabButtonUc BtnOpsaetning;
    private BankAfstemningUI.Components.TabButtonUc brugername;
    private DevExpress.XtraBars.BarButtonItem barButtonItem10;
    private DevExpress.XtraBars.BarButtonItem barButtonItem11;
    /// <summary>
    /// Its contents are cleared and replaced by a fresh UserSettingsUc on every ReloadUserSettings
    /// call.
    /// </summary>
    private DevExpress.XtraTab.XtraTabPage usersettingstp;
    /// <summary>
    /// ShowSystemSettings fills this page with a new SystemSettingsUc each time it runs.
    /// </summary>
    private DevExpress.XtraTab.XtraTabPage systemsettingstp;
    private System.Windows.Forms.Timer supportuctimer;
    private DevExpress.XtraEditors.PanelControl mainpanel;
    private DevExpress.XtraEditors.GroupControl afstemgroupcontrol;
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup12;
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup13;
    private DevExpress.XtraBars.Ribbon.RibbonPageGroup bogforrpg;
    private DevExpress.XtraBars.BarButtonItem barButtonItem15;
    private DevExpress.XtraBars.BarButtonItem commentbtn;
    private DevExpress.XtraBars.BarButtonItem barButtonItem16;
    private DevExpress.XtraBars.BarButtonItem acceptrptbtn2;
    private DevExpress.XtraBars.BarButtonItem barButtonItem17;
    private DevExpress.XtraBars.BarStaticItem ultimoboghold;
    private System.Windows.Forms.Timer accountselecttimer;
    private DevExpress.XtraBars.BarStaticItem barStaticItem3;
    private DevExpress.XtraBars.BarStaticItem kladdeposterfundetlbl;
    private System.Windows.Forms.Timer infotimer;
    private DevExpress.XtraBars.Docking.DockPanel kontaktinfopnl;
    private DevExpress.XtraBars.Docking.ControlContainer controlContainer1;
    private System.Windows.Forms.Timer contactinfotimer;
    private DevExpress.XtraEditors.PanelControl rightPanel;
    private DevExpress.XtraBars.BarButtonItem barButtonItem6;
    private DevExpress.XtraBars.BarButtonItem barButtonItem18;
    private DevExpress.XtraBars.BarButtonItem barButtonItem20;
    private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
    private DevExpress.XtraBars.BarButtonItem barButtonItem21;
    private DevExpress.XtraBars.BarButtonItem barButtonItem22;
    private DevExpress.XtraBars.BarButtonItem allbankupdatepmi;
    private DevExpress.XtraBars.PopupMenu bankopdaterpm;
    private DevExpress.XtraBars.PopupMenu afstempm;
    private System.Windows.Forms.ContextMenuStrip primobankcontextmenu;
    private System.Windows.Forms.ToolStripMenuItem opretPrimoposteringToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem opretPrimoDifferencePosteringToolStripMenuItem;
    private DevExpress.XtraBars.PopupMenu autoreglerpm;
    private DevExpress.XtraBars.BarButtonItem barButtonItem26;
    private DevExpress.XtraBars.BarButtonItem barButtonItem30;
    private DevExpress.XtraBars.BarButtonItem barButtonItem31;
    private DevExpress.XtraBars.BarButtonItem barButtonItem32;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarManager barManager1;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private DevExpress.XtraBars.BarButtonItem reloadbtn;
    private DevExpress.XtraEditors.Repository.PersistentRepository persistentRepository1;
    private DevExpress.XtraBars.BarButtonItem barButtonItem34;
    private DevExpress.XtraBars.BarButtonItem barButtonItem35;
    private DevExpress.XtraBars.BarButtonItem barButtonItem36;
    private DevExpress.XtraBars.BarButtonItem barButtonItem37;
    private DevExpress.XtraBars.BarButtonItem barButtonItem38;
    private DevExpress.XtraBars.BarButtonItem barButtonItem40;
    private DevExpress.XtraBars.PopupMenu godkendafstemning;
    private DevExpress.XtraBars.BarButtonItem barButtonItem41;
    private DevExpress.XtraBars.BarButtonItem barButtonItem42;
    private DevExpress.XtraEditors.CheckButton checkButton2;
    private System.Windows.Forms.Timer syncStatusTimer;
    private System.Windows.Forms.ToolStripMenuItem bekraeftSaldoToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem redigerSaldoToolStripMenuItem;
    private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repositoryItemButtonEdit2;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit1;
    private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
    private DevExpress.XtraBars.Docking.DockPanel detailsdpnl;
    private DevExpress.XtraBars.Docking.ControlContainer controlContainer2;
    private System.Windows.Forms.Timer dockpanelresizer;
    private DevExpress.XtraEditors.PanelControl detailpnl;
    private System.Windows.Forms.Timer detailtimer;
    private BankAfstemningUI.Components.TabButtonUc supportbtn;
    private DevExpress.XtraBars.BarButtonItem supportbtnribbon;
    private DevExpress.XtraBars.BarButtonItem barButtonItem47;
    private DevExpress.XtraBars.BarButtonItem barButtonItem48;
    private DevExpress.XtraBars.PopupMenu fortrydafstempm;
    private DevExpress.XtraBars.BarToggleSwitchItem SmartFetchChk;
    private DevExpress.XtraEditors.PanelControl progresspanel;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private DevExpress.XtraWaitForm.ProgressPanel progressPanel1;
    private DevExpress.XtraBars.BarButtonItem showreportfromAfstemBtn;
    /// <summary>
    /// Hosts the WebBrowserUc built by ShowFaq, but only when WebView2 is installed; otherwise the
    /// page keeps its earlier contents.
    /// </summary>
    private DevExpress.XtraTab.XtraTabPage faqtp;
    /// <summary>
    /// HandleUserSettings shows or hides this button from the ShowFaq user setting.
    /// </summary>
    private BankAfstemningUI.Components.TabButtonUc BtnFaq;
    private DevExpress.XtraBars.BarButtonItem barButtonItem23;
    private DevExpress.XtraBars.BarButtonItem infobtn;
    private DevExpress.XtraBars.BarButtonItem infocommentbtn;
    private DevExpress.XtraBars.BarButtonItem godkendallmnotemnu;
    private DevExpress.XtraBars.BarButtonItem godkendallunotemnu;
    private DevExpress.XtraBars.BarButtonItem godkendallmnoteafstemmnu;
    private DevExpress.XtraBars.BarButtonItem godkendallunoteafstemmnu;
    private DevExpress.XtraBars.BarButtonItem barButtonItem54;
    private System.Windows.Forms.Timer UpdateEaAccountListTimer;
    private DevExpress.XtraBars.BarStaticItem lastInfoMessagesLabel;
    private DevExpress.XtraBars.BarStaticItem barStaticItem6;
    private DevExpress.XtraBars.BarStaticItem barStaticItem7;
    private DevExpress.XtraBars.BarStaticItem barStaticItem5;
    private DevExpress.XtraBars.BarStaticItem Sidstok;
    private DevExpress.XtraBars.BarStaticItem sumbankantal;
    private DevExpress.XtraBars.BarStaticItem sumbank;
    private DevExpress.XtraBars.BarButtonItem barButtonItem5;
    private DevExpress.XtraBars.BarButtonItem barButtonItem12;
    private DevExpress.XtraBars.BarButtonItem BtnKontiGemAendringer;
    private DevExpress.XtraBars.BarDockControl barDockControl1;
    private DevExpress.XtraBars.BarDockControl barDockControl2;
    private DevExpress.XtraBars.BarDockControl barDockControl3;
    private DevExpress.XtraBars.BarDockControl barDockControl4;
    private DevExpress.XtraBars.BarDockControl barDockControl5;
    private DevExpress.XtraBars.BarButtonItem afstembtn;
    private DevExpress.XtraBars.BarStaticItem barStaticItem2;
    private DevExpress.XtraBars.BarButtonItem importbtn;
    private DevExpress.XtraBars.BarStaticItem Sidstoklbl;
    private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar3;
    private DevExpress.XtraBars.BarStaticItem sumbankantallbl;
    private DevExpress.XtraBars.BarStaticItem sumbanklbl;
    private DevExpress.XtraWaitForm.ProgressPanel workingpp;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem confirmbookkeppbalanceMenuItem;

    /// <summary>
    /// Builds a new system settings control and puts it on the system settings tab. The page is
    /// cleared first, so it only ever hosts the latest instance.
    /// </summary>
    private void ShowSystemSettings()
    {
        // The control is kept in PersistentData so code outside this method can reach the same
        // instance that is on screen.
        PersistentData.SystemSettingsUc = new SystemSettingsUc { Dock = DockStyle.Fill };
        // Saving in the control calls SaveSystemSettings, which refreshes the user, global
        // settings and access rights.
        PersistentData.SystemSettingsUc.OnSaveSettings += SaveSystemSettings;
        systemsettingstp.Controls.Clear();
        systemsettingstp.Controls.Add(PersistentData.SystemSettingsUc);
    }
    private void ShowFaq()
    {
        // Without WebView2 the method returns at once: faqtp and PersistentData.FaqBrowser stay as
        // they were, and no browser control is created.
        if (!WebView2Helper.WebViewIsInstalled()) return;
        PersistentData.FaqBrowser = new WebBrowserUc { Dock = DockStyle.Fill };
        faqtp.Controls.Clear();
        faqtp.Controls.Add(PersistentData.FaqBrowser);
    }

    /// <summary>
    /// Reapplies everything a system settings save can change. It re-reads the active user by
    /// initials from UserHandler so that changed rights or data take effect. It then reloads the
    /// global settings and translations. The reloads come first, so HandleAccessRights and the
    /// start page refresh run only after the refreshed user and settings are in place.
    /// </summary>
    private void SaveSystemSettings(object? sender, SystemSettingsUc uc)
    {
        // The user is fetched again by the initials of the current ActiveUser and then replaces
        // it, so the initials must still resolve in UserHandler.
        SystemData.Instance.ActiveUser = SystemData.Instance.UserHandler.GetUser(SystemData.Instance.ActiveUser.UserInit);
        SystemData.Instance.GetGlobalSettings(false);
        SystemData.Instance.SystemSetting.LoadTranslation();
        HandleAccessRights();
        // The null-conditional skips the refresh when no start page has been created yet.
        PersistentData.StartPage?.UpdateData();
    }

    /// <summary>
    /// Replaces SystemData.Instance.UserSettings with a fresh load from ValdafenDb for the active
    /// user. Only then does it build a new settings control, so the control is created after the
    /// shared settings have been replaced. Both handlers are attached before the control goes on
    /// the page. Each call discards the page's previous contents.
    /// </summary>
    private void ReloadUserSettings()
    {
        SystemData.Instance.UserSettings = new UserSettingsLoader(SystemData.Instance.ValdafenDb).Load(SystemData.Instance.ActiveUser);
        var uc = new UserSettingsUc(false) { Dock = DockStyle.Fill };
        uc.OnSaveSettings += SaveUserSettings;
        uc.OnCancelSettings += CancelUserSettings;
        usersettingstp.Controls.Clear();
        usersettingstp.Controls.Add(uc);
    }
    private void LoadUserSettings()
    {
        // Loading and reloading take the same path, so the first load and later reloads behave the
        // same.
        ReloadUserSettings();
    }
    /// <summary>
    /// Maps a layout name to a skin. A name that starts with "WXI" and contains "Compact", such as
    /// "WXI Compact", selects the WXICompact palette and returns without touching CompactUIMode.
    /// Every other name first resets CompactUIMode to Default. A name starting with "Summer" is
    /// replaced by the fixed skin "Summer 2008". Anything else, including "WXI" without "Compact",
    /// is used as the skin name unchanged. layoutName must not be null, because StartsWith is
    /// called on it.
    /// </summary>
    private static void HandleSkin(string layoutName)
    {
        if (layoutName.StartsWith("WXI") && layoutName.Contains("Compact"))
        {
            UserLookAndFeel.Default.SetSkinStyle(SkinSvgPalette.WXICompact);
            return;
        }
        // The reset happens only on the non-compact paths, so leaving the compact WXI palette also
        // resets compact mode.
        UserLookAndFeel.Default.CompactUIMode = DevExpress.Utils.DefaultBoolean.Default;
        if (layoutName.StartsWith("Summer"))
        {
            UserLookAndFeel.Default.SkinName = "Summer 2008";
            return;
        }
        UserLookAndFeel.Default.SkinName = layoutName;
    }

    /// <summary>
    /// Persists the current UserSettings to ValdafenDb, then pushes them onto the UI. The skin is
    /// reapplied only when a settings control is passed in, because the layout name is read from
    /// it. Next come the header buttons, the grid selection modes, the layout rearrangement, the
    /// default popup items and the FAQ button. The save comes first, so the settings are stored
    /// even if a later UI step throws.
    /// </summary>
    private void HandleUserSettings(UserSettingsUc? uc)
    {
        SystemData.Instance.UserSettings.Save(SystemData.Instance.ValdafenDb, SystemData.Instance.ActiveUser);
        if (uc != null)
        {
            HandleSkin(uc.LayoutName);
        }
        // Each custom header button is cast to GroupBoxButton, and its Tag goes through
        // Convert.ToInt32, where a null Tag becomes 0 and so matches neither 1 nor 2.
        for (var i = 0; i < afstemaccountgc.CustomHeaderButtons.Count; i++)
        {
            // The button's checked state is the inverse of SkjulAfstemte. For example,
            // SkjulAfstemte = true leaves the button unchecked, and false checks it.
            if (Convert.ToInt32(((GroupBoxButton)afstemaccountgc.CustomHeaderButtons[i]).Tag) == 1)
            {
                ((GroupBoxButton)afstemaccountgc.CustomHeaderButtons[i]).Checked = !SystemData.Instance.UserSettings.SkjulAfstemte;
            }
        }
        for (var i = 0; i < banktranslistgc.CustomHeaderButtons.Count; i++)
        {
            // A button tagged 2 gets visibility from VisDubletKnap and its checked state from
            // VisAltidDubletMatch. The two are set separately, so a hidden button can still be
            // checked.
            if (Convert.ToInt32(((GroupBoxButton)banktranslistgc.CustomHeaderButtons[i]).Tag) == 2)
            {
                var btn = (GroupBoxButton)banktranslistgc.CustomHeaderButtons[i];
                btn.Visible = SystemData.Instance.UserSettings.VisDubletKnap;
                btn.Checked = SystemData.Instance.UserSettings.VisAltidDubletMatch;
            }
        }

        // Checkbox selection is applied to both transaction grids together. ValgtVedLinjeKlik then
        // decides whether clicking outside the checkbox column resets the selection.
        if (SystemData.Instance.UserSettings.VisValgCheckBox)
        {
            ExternalTransgv.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            BankTransgv.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CheckBoxRowSelect;
            ExternalTransgv.OptionsSelection.ResetSelectionClickOutsideCheckboxSelector = SystemData.Instance.UserSettings.ValgtVedLinjeKlik;
            BankTransgv.OptionsSelection.ResetSelectionClickOutsideCheckboxSelector = SystemData.Instance.UserSettings.ValgtVedLinjeKlik;
        }
        else
        {
            // In plain row-select mode ResetSelectionClickOutsideCheckboxSelector is not touched,
            // so it keeps whatever value it last had.
            ExternalTransgv.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
            BankTransgv.OptionsSelection.MultiSelectMode = GridMultiSelectMode.RowSelect;
        }
        // RearrangeUi and HandleDefaultsPopupItems run after the settings have been saved and
        // applied above, so they are called only once the new values are in place.
        RearrangeUi(false);
        HandleDefaultsPopupItems();
        BtnFaq.Visible = SystemData.Instance.UserSettings.ShowFaq;
    }
    /// <summary>
    /// Passes the control along so HandleUserSettings also applies the layout chosen in it.
    /// </summary>
    private void SaveUserSettings(object? sender, UserSettingsUc uc)
    {
        HandleUserSettings(uc);
    }

    /// <summary>
    /// Undoes unsaved edits in the settings control. The skin is reset to the stored Layout, since
    /// a different layout may already have been applied while editing. The stored layout, journal
    /// header id and both date ranges are then written back into the control.
    /// SystemData.Instance.UserSettings itself is not changed or saved here.
    /// </summary>
    private void CancelUserSettings(object? sender, UserSettingsUc uc)
    {
        string layoutName = SystemData.Instance.UserSettings.Layout;
        HandleSkin(layoutName);
        uc.LayoutName = layoutName;
        // GetValueOrDefault turns a missing KladdehovedId into 0 for the control.
        uc.Kladdehovedid = SystemData.Instance.UserSettings.KladdehovedId.GetValueOrDefault();
        uc.FraDato = SystemData.Instance.UserSettings.FraDato;
        uc.TilDato = SystemData.Instance.UserSettings.TilDato;
        uc.FraDatoStat = SystemData.Instance.UserSettings.FraDatoStat;
        uc.TilDatoStat = SystemData.Instance.UserSettings.TilDatoStat;
    }

    /// <summary>
    /// Sets the ribbon to its minimized state.
    /// </summary>
    private void ShowRibbon()
    {
        Ribbon.Minimized = true;
    }
    /// <summary>
    /// When AllowShowDisplay is true, the requested visibility passes through unchanged.
    /// </summary>
    protected override void SetVisibleCore(bool value)
    {
        // Prevent the form from becoming "visible", Set AllowShowDisplay to True
        // when you're ready to show the form.
        base.SetVisibleCore(Cache.PersistentData.AllowShowDisplay ? value : Cache.PersistentData.AllowShowDisplay);
    }
    /// <summary>
    /// Fills the static EventHandlers slots with methods of this form so other components can call
    /// it without holding a reference to it. Each assignment replaces whatever the slot held
    /// before, so the last form to call this method receives every callback. StartWorking is
    /// assigned to three slots, and each one binds to the StartWorking overload that matches that
    /// slot's delegate type.
    /// </summary>
    private void SetEventHandles()
    {
        // UpdateAdditionalData is routed to HandleReportExternalAccountList, so a caller using
        // that slot runs the report's external account list handling.
        EventHandlers.UpdateAdditionalData = HandleReportExternalAccountList;
        EventHandlers.ShowAccountsDetails = ShowAccountsDetails;
        EventHandlers.StartWorking = StartWorking;
        EventHandlers.StopWorking = StopWorking;
        EventHandlers.LoadContactInfo = LoadContactInfo;
        EventHandlers.GodkendPossibles = GodkendPossibles;
        EventHandlers.Godkend = Godkend;
        EventHandlers.ApproveBankId = ApproveBankId;
        EventHandlers.SetStatusLbl = SetStatusLbl;
        EventHandlers.StartWorkingDescription = StartWorking;
        EventHandlers.StartWorkingDescriptionCaption = StartWorking;
        EventHandlers.ShowDetails = ShowDetails;
        EventHandlers.ShowContacts = ShowContacts;
        EventHandlers.HandleAdditionalBankData = HandleAdditionalBankData;
        // ToggleTimers is exposed so other components can switch the form's timers from outside.
        EventHandlers.ToggleTimers = ToggleTimers;
    }
}
