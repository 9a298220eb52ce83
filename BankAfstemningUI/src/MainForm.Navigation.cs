/*
 * Sets up and drives the main window. The constructor creates the report and accounts pages and
 * stores them in PersistentData. It wires background-worker callbacks, layout events and the
 * left-panel buttons, then starts a timer so data loading happens in startupTimer_Tick after
 * construction. Navigation runs from a left-panel button click through OnButtonClick to ShowPage,
 * which checks user rights, syncs date ranges between the reconciliation and report pages, shows
 * dock panels and selects the tab; JustShowPage only switches tab and check state. Both record the
 * page in _lastPage, which ShowPage reads for date sync. The file also tints skin elements and
 * fills bank-account status strings before handing lists to background workers.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BankAfstemning;
using BankAfstemning.Models;
using BankAfstemningUI.BackgroundWorkers;
using BankAfstemningUI.Cache;
using BankAfstemningUI.Components;
using BankAfstemningUI.Properties;
using BankAfstemningUI.UiHelper;
using BankAfstemningUI.Utility;
using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.Utils;
using DevExpress.Utils.Svg;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid.Views.Grid;
using KonvToolbox;
using Microsoft.Toolkit.Uwp.Notifications;

namespace BankAfstemningUI
{
    public partial class MainForm : RibbonForm
    {
        #region Properties

        /// <summary>
        /// A single instance, created before the constructor body runs, is passed to both page
        /// constructors so the report and accounts pages share the same handler object.
        /// </summary>
        private EventHandles EventHandlers { get; } = new EventHandles();

        #endregion

        #region ctor

        public MainForm()
        {

            InitializeComponent();
            SetEventHandles();

            // Both pages must exist in PersistentData before SetLeftPanel runs, because it renders
            // their GetImage icons, and ShowPage later reads their GridView.
            PersistentData.ReportPage = new Pages.PageReport(EventHandlers) { Dock = DockStyle.Fill };
            afstemraptp.Controls.Add(PersistentData.ReportPage);


            PersistentData.AccountsPage = new Pages.PageAccounts(EventHandlers) { Dock = DockStyle.Fill };
            kontitp.Controls.Add(PersistentData.AccountsPage);

            SetHandles();

            // The seven completion callbacks are passed positionally, so their order decides which
            // worker result reaches which handler.
            PersistentData.BackGroundWorkerHandler = new BackgroundWorkerHandlers(
                  this.DuplicateWorkerCompleted
                , AddressWorkerCompleted
                , AddressDisplayWorkerCompleted
                , TagWorkerCompleted
                , ReportDateWorkerCompleted
                , AccountAlarmWorkerCompleted
                , CountWorkerCompleted
            );

            // Splash status text is updated at each startup phase; the splash itself is closed at
            // the end of startupTimer_Tick.
            Program.SplashForm.StatusText = Resources.MainForm_MainForm_Initialiserer_UI___;
            // Layout save and load requests raised on the SystemData singleton are routed to this
            // form's SaveLayout and LoadLayout.
            SystemData.Instance.OnSaveLayout += SaveLayout;
            SystemData.Instance.OnLoadLayout += LoadLayout;

            SetToolTips();

            // F10 is turned off as a menu key on both ribbons, so pressing it does not activate
            // either ribbon menu.
            ribbon.Manager.UseF10KeyForMenu = false;
            afstemningribboncontorl.Manager.UseF10KeyForMenu = false;

            ShowRibbon();

            WindowState = SystemData.Instance.StartWindowState;

            // Tab headers are hidden, so the only way to change pages is code that sets
            // SelectedTabPage, as ShowPage and JustShowPage do from the left-panel buttons.
            pagestc.ShowTabHeader = DefaultBoolean.False;

            PersistentData.LikvidStatusList = BoligKoder.LikvidKoder;

            Program.SplashForm.StatusText = Resources.MainForm_MainForm_readusersettings;

            LoadUserSettings();


            Program.SplashForm.StatusText = Resources.MainForm_MainForm_readsettings;

            ShowSystemSettings();

            ShowFaq();

            DoVelkomstDesign();

            // Layout files go in a BankAfstemning\Layouts folder under the path
            // PathHelper.DataPath returns.
            PersistentData.FilePath = PathHelper.DataPath(Path.Combine("BankAfstemning", "Layouts"));

            Text = SystemData.Instance.GetProgramTitle();

            SetLeftPanel();

            progresspanel.Visible = false;

            // Heavy loading is deferred to startupTimer_Tick, which stops the timer first so the
            // load runs only once.
            startupTimer.Start();
            ToastNotificationManagerCompat.OnActivated += ToastNotificationManagerCompat_OnActivated;
        }

        private void ToastNotificationManagerCompat_OnActivated(ToastNotificationActivatedEventArgsCompat e)
        {
            // The raw toast argument string is parsed into ToastArguments and handed to the
            // notification class, which decides the action.
            Program.WindowsNotificationClass.HandleNotificationAction(ToastArguments.Parse(e.Argument));
        }

        /// <summary>
        /// UserSettings.VerticalLayout chooses the layout; the startup flag is passed through so
        /// each arrangement can skip work on first load.
        /// </summary>
        private void RearrangeUi(bool startup)
        {
            if (SystemData.Instance.UserSettings.VerticalLayout)
            {
                RearrangeVertical(startup);
                return;
            }

            RearrangeHorizontal(startup);
        }

        private void RearrangeHorizontal(bool startup)
        {
            // At startup the horizontal path does nothing, not even the report page rearrangement,
            // so controls keep the positions they already have.
            if (startup) return;

            // The Dock check makes this repeatable. The account control panel is moved back into
            // the group control and the width reset to 250 only when switching from the vertical
            // arrangement, not on every call.
            if (afstemaccountgc.Dock != DockStyle.Left)
            {
                afstemaccountgc.Dock = DockStyle.Left;
                afstemaccountsc.Dock = DockStyle.Left;

                afstemgroupcontrol.Controls.Add(accountcontrolpnl);
                accountcontrolpnl.Dock = DockStyle.Top;
                afstemningribboncontorl.SendToBack();
                afstemaccountgc.Width = 250;
            }

            PersistentData.ReportPage.RearrangeHorizontal();
        }

        private void RearrangeVertical(bool startup)
        {
            // Unlike the horizontal path this runs at startup too. The account control panel is
            // moved inside the account grid control and docked to its bottom.
            if (afstemaccountgc.Dock != DockStyle.Top)
            {
                afstemaccountgc.Dock = DockStyle.Top;
                afstemaccountsc.Dock = DockStyle.Top;
                afstemaccountgc.Controls.Add(accountcontrolpnl);

                accountcontrolpnl.Dock = DockStyle.Bottom;

                // The height is reset to 250 only for a runtime switch, so a startup call keeps
                // whatever height the grid already has.
                if (startup == false)
                    afstemaccountgc.Height = 250;
            }

            PersistentData.ReportPage.RearrangeVertical(startup);
        }

        #endregion

        #region Change Form color
        /// <summary>
        /// Only the source image's size is used; the result is a new bitmap of that size filled
        /// entirely with the given color, and none of the source pixels are copied.
        /// </summary>
        private static Image GetImage(Image image, Color color)
        {
            var bmp = new Bitmap(image.Width, image.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.FillRectangle(new SolidBrush(color), new Rectangle(new Point(0, 0), image.Size));
            g.Dispose();
            return bmp;
        }

        /// <summary>
        /// Replaces the named form-skin element's image with a solid-color bitmap of the same size,
        /// using Transparent as the transparency key.
        /// </summary>
        private void SetElementColor(string elementName, Color c)
        {
            //Using the appropriate skin (e.g. DevExpress.Skins.FormSkins)
            SkinElement element = FormSkins.GetSkin(LookAndFeel)[elementName];

            element.Image.SetImage(GetImage(element.Image.Image, c), Color.Transparent);

            // for details panel
            detailsdpnl.AllowBorderColorBlending = false;
            // The details panel border is reset on every call, so ChangeFormElements sets it four
            // times with the same values.
            detailsdpnl.Appearance.BorderColor = Color.FromArgb(0, 131, 116, 1);
        }

        /// <summary>
        /// Tints the caption and the bottom, left and right frame edges; the top frame edge is not
        /// changed.
        /// </summary>
        private void ChangeFormElements(Color c)
        {
            SetElementColor(FormSkins.SkinFormCaption, c);
            SetElementColor(FormSkins.SkinFormFrameBottom, c);
            SetElementColor(FormSkins.SkinFormFrameLeft, c);
            SetElementColor(FormSkins.SkinFormFrameRight, c);
        }

        private void ChangeFormColor()
        {
            // The StyleChanged handler is attached before the forced look-and-feel change, so
            // Default_StyleChanged sees the change this method triggers.
            UserLookAndFeel.Default.StyleChanged += Default_StyleChanged;

            ChangeFormElements(Color.Yellow);

            LookAndFeelHelper.ForceDefaultLookAndFeelChanged();
        }
        #endregion Change Form color
        #region UI stuff

        /// <summary>
        /// Each button gets an SVG icon rendered at 1.5 scale (support and FAQ at default scale), a
        /// text, the shared OnButtonClick handler and a Pages value in Tag. OnButtonClick casts Tag
        /// straight back to Pages, so every button wired here needs one. Only the start button
        /// begins checked.
        /// </summary>
        private void SetLeftPanel()
        {
            tabButtonUc1.SetImage(((SvgImage)barButtonItem7.ImageOptions.SvgImage).Render(null, 1.5));
            tabButtonUc1.SetText(Resources.MainForm_SetLeftPanel_Startside_____________);
            tabButtonUc1.Checked = true;
            tabButtonUc1.OnButtonClick += OnButtonClick;
            tabButtonUc1.Tag = PersistentData.Pages.Start;
            BtnKonti.SetImage(((SvgImage)PersistentData.AccountsPage.GetImage).Render(null, 1.5));
            BtnKonti.SetText(Resources.MainForm_SetLeftPanel_Konti___________________);
            BtnKonti.OnButtonClick += OnButtonClick;
            BtnKonti.Checked = false;
            BtnKonti.Tag = PersistentData.Pages.Accounts;
            tabButtonUc3.SetImage(((SvgImage)afstemgroupcontrol.CaptionImageOptions.SvgImage).Render(null, 1.5));
            tabButtonUc3.SetText(Resources.MainForm_SetLeftPanel_Afstemning__________);
            tabButtonUc3.OnButtonClick += OnButtonClick;
            tabButtonUc3.Checked = false;
            tabButtonUc3.Tag = PersistentData.Pages.ReConciliate;
            tabButtonUc4.SetImage(((SvgImage)PersistentData.ReportPage.GetImage).Render(null, 1.5));
            tabButtonUc4.SetText(Resources.MainForm_SetLeftPanel_Rapport_______________);
            tabButtonUc4.OnButtonClick += OnButtonClick;
            tabButtonUc4.Checked = false;
            tabButtonUc4.Tag = PersistentData.Pages.Report;
            brugername.SetImage(((SvgImage)barButtonItem10.ImageOptions.SvgImage).Render(null, 1.5));
            brugername.SetText(Resources.MainForm_SetLeftPanel_Brugerindstillinger);
            brugername.OnButtonClick += OnButtonClick;
            brugername.Checked = false;
            brugername.Tag = PersistentData.Pages.UserSettings;
            BtnOpsaetning.SetImage(((SvgImage)barButtonItem11.ImageOptions.SvgImage).Render(null, 1.5));
            BtnOpsaetning.SetText(Resources.MainForm_SetLeftPanel_Indstillinger_________);
            BtnOpsaetning.OnButtonClick += OnButtonClick;
            BtnOpsaetning.Checked = false;
            BtnOpsaetning.Tag = PersistentData.Pages.Settings;
            supportbtn.SetImage(((SvgImage)supportbtnribbon.ImageOptions.SvgImage).Render(null));
            supportbtn.SetText(Resources.Mainfrm_Clickforsupport);
            supportbtn.OnButtonClick += OnButtonClick;
            supportbtn.Checked = false;
            supportbtn.Tag = PersistentData.Pages.Support;

            // The reconciliation page's button to the report reuses the report page's SVG icon.
            showreportfromAfstemBtn.ImageOptions.SvgImage = PersistentData.ReportPage.GetImage;

            BtnFaq.SetImage(((SvgImage)barButtonItem23.ImageOptions.SvgImage).Render(null));
            BtnFaq.SetText(Resources.Mainfrm_Faq);
            BtnFaq.OnButtonClick += OnButtonClick;
            BtnFaq.Checked = false;
            BtnFaq.Tag = PersistentData.Pages.FaqPage;
        }

        /// <summary>
        /// Clears the check on seven buttons. supportbtn is not among them; OnButtonClick unchecks
        /// it directly because support never becomes the current page.
        /// </summary>
        private void RemoveChecked()
        {
            tabButtonUc1.Checked = false;
            BtnKonti.Checked = false;
            tabButtonUc3.Checked = false;
            tabButtonUc4.Checked = false;
            BtnOpsaetning.Checked = false;
            brugername.Checked = false;
            BtnFaq.Checked = false;
        }

        /// <summary>
        /// Dock changes are batched between BeginInit and EndInit, and the finally makes sure
        /// EndInit runs even if showing a panel throws. The contacts panel is shown only when
        /// address functions are configured (non-null and non-empty) and the user has contacts
        /// turned on. This method only shows panels; hiding is left to HidePanels.
        /// </summary>
        private void ShowPanels(GridView gridView)
        {
            dockManager1.BeginInit();
            try
            {
                if (SystemData.Instance.SystemSetting.AdressFunctions != null &&
                    SystemData.Instance.SystemSetting.AdressFunctions.Any() &&
                    SystemData.Instance.UserSettings.ShowContacts)
                {
                    kontaktinfopnl.Visibility =  SystemData.Instance.UserSettings.ContactDockAutoHide ? DockVisibility.AutoHide : DockVisibility.Visible;
                }

                if (SystemData.Instance.UserSettings.ShowDetails)
                    HandleDetailsView(gridView);
            }
            finally
            {
                dockManager1.EndInit();
            }
        }

        /// <summary>
        /// Visibility is read before it is changed, so isInvisible records whether the panel was
        /// hidden before this call. The resizer is started only when a hidden panel becomes
        /// visible, not when an already shown panel is refreshed.
        /// </summary>
        private void HandleDetailsView(GridView gridView, bool show = true)
        {
            if (show)
            {
                var isInvisible = detailsdpnl.Visibility == DockVisibility.Hidden;
                detailsdpnl.Visibility = SystemData.Instance.UserSettings.DetailsDockAutoHide ? DockVisibility.AutoHide : DockVisibility.Visible;
                ShowAccountsDetails(gridView);

                if (isInvisible)
                    dockpanelresizer.Start();
            }
            else
                detailsdpnl.Visibility = DockVisibility.Hidden;
        }

        private void HandleContactsView(GridView gridView, bool show = true)
        {
            if (show)
            {
                var isInvisible = kontaktinfopnl.Visibility == DockVisibility.Hidden;
                kontaktinfopnl.Visibility = SystemData.Instance.UserSettings.ContactDockAutoHide ? DockVisibility.AutoHide : DockVisibility.Visible;
                // If the focused row is not a CommonAccountFields (for example no row is focused),
                // no contact info is loaded, but the panel is still shown.
                var row = gridView.GetRow(gridView.FocusedRowHandle) as CommonAccountFields;

                if (row != null)
                {
                    LoadContactInfo(row.FinSelskabNr, row.Art);
                }

                if (isInvisible)
                    dockpanelresizer.Start();
            }
            else
                kontaktinfopnl.Visibility = DockVisibility.Hidden;
        }

        private void HidePanels()
        {
            // ProgramHide is true only while these two panels are being hidden, and the finally
            // resets it even if a visibility change throws.
            PersistentData.ProgramHide = true;
            try
            {
                kontaktinfopnl.Visibility = DockVisibility.Hidden;
                detailsdpnl.Visibility = DockVisibility.Hidden;
            }
            finally
            {
                PersistentData.ProgramHide = false;
            }
        }

        #region Menu
        private void SetDefaultSuperTipsInTitle()
        {
            savelayoutbtn.SuperTip = PersistentData.CreateSuperToolTip(Resources.MainForm_ShowPage_Gem_layout, Resources.MainForm_ShowPage_Gemmer_layout_for_progammet_);
            restorelayoutbtn.SuperTip = PersistentData.CreateSuperToolTip(Resources.MainForm_ShowPage_Fetch_layout, Resources.MainForm_ShowPage_Fetch_layout_for_progammet_);
        }

        /// <summary>
        /// Switches only the tab and the check state, with no rights check, panel or data work.
        /// Support is a no-op that still records _lastPage.
        /// </summary>
        private void JustShowPage(PersistentData.Pages page)
        {
            RemoveChecked();

            switch (page)
            {
                case PersistentData.Pages.Start:
                    pagestc.SelectedTabPage = velkomsttp;
                    tabButtonUc1.Checked = true;
                    break;

                case PersistentData.Pages.Accounts:
                    pagestc.SelectedTabPage = kontitp;
                    BtnKonti.Checked = true;
                    break;

                case PersistentData.Pages.ReConciliate:
                    pagestc.SelectedTabPage = afstemtp;
                    tabButtonUc3.Checked = true;
                    break;

                case PersistentData.Pages.Report:
                    pagestc.SelectedTabPage = afstemraptp;
                    tabButtonUc4.Checked = true;
                    break;

                case PersistentData.Pages.UserSettings:
                    pagestc.SelectedTabPage = usersettingstp;
                    brugername.Checked = true;
                    break;

                case PersistentData.Pages.Settings:
                    pagestc.SelectedTabPage = systemsettingstp;
                    BtnOpsaetning.Checked = true;
                    break;

                case PersistentData.Pages.FaqPage:
                    // Without WebView2 the FAQ URL is opened through Process.Start instead. The
                    // tab stays as it was and no button is checked.
                    if (WebView2Helper.WebViewIsInstalled())
                    {
                        pagestc.SelectedTabPage = faqtp;
                        BtnFaq.Checked = true;
                    }
                    else
                    {
                        Process.Start(SystemData.Instance.FaqUrl);
                    }

                    break;

                case PersistentData.Pages.Support:
                    break;

                default:
                    // Any Pages value not listed throws, so a new enum member needs a case here
                    // and in ShowPage.
                    throw new ArgumentOutOfRangeException(nameof(page), page, null);
            }
            _lastPage = page;
        }

        private DateTime _lastFrom = DateTime.MinValue;

        private DateTime _lastTo = DateTime.MinValue;

        /// <summary>
        /// Requests for Settings by a non-admin, or for Accounts by a user without IsAccount, are
        /// ignored before any state changes.
        /// </summary>
        private void ShowPage(PersistentData.Pages page)
        {
            if ((page == PersistentData.Pages.Settings && !SystemData.Instance.ActiveUser.IsAdmin) ||
                (page == PersistentData.Pages.Accounts && !SystemData.Instance.ActiveUser.IsAccount))
                return;

            RemoveChecked();

            // The layout buttons' tooltips are reset to defaults for every page except Accounts.
            if (page != PersistentData.Pages.Accounts)
            {
                SetDefaultSuperTipsInTitle();
            }

            switch (page)
            {
                case PersistentData.Pages.Start:
                    HidePanels();
                    this.DoVelkomstDesign();
                    tabButtonUc1.Checked = true;
                    break;

                case PersistentData.Pages.Accounts:
         
                    this.ShowPanels(PersistentData.AccountsPage.GridView);

                    // The accounts page loads with the account currently selected here.
                    // JustShowPage then selects the tab and records _lastPage.
                    PersistentData.AccountsPage.ShowPage(GetSelectedAccountId());

                    JustShowPage(PersistentData.Pages.Accounts);
                    BtnKonti.Checked = true;
                    break;

                case PersistentData.Pages.ReConciliate:

                    // Date sync runs only when DateSync is on and the user comes directly from the
                    // report page. For example, a report range of 1 January to 31 March becomes
                    // both the stored reconciliation range and the values in the two date editors
                    // before DoAfstem runs.
                    if (SystemData.Instance.UserSettings.DateSync && _lastPage == PersistentData.Pages.Report)
                    {
                        PersistentData.AfstemFromDate = PersistentData.ReportFromDate;
                        PersistentData.AfstemToDate = PersistentData.ReportToDate;

                        this.fromDate.EditValue = PersistentData.AfstemFromDate;
                        this.toDate.EditValue = PersistentData.AfstemToDate;
                    }

                    this.ShowPanels(EAgv);

                    DoAfstem(GetSelectedAccountId());

                    tabButtonUc3.Checked = true;
                    break;

                case PersistentData.Pages.Report:

                    // This mirrors the reconciliation case. The reconciliation range is copied
                    // into the report dates and pushed to the report page. The check reads
                    // _lastPage before JustShowPage overwrites it, so the order matters.
                    if (SystemData.Instance.UserSettings.DateSync && _lastPage == PersistentData.Pages.ReConciliate)
                    {
                        PersistentData.ReportFromDate = PersistentData.AfstemFromDate;
                        PersistentData.ReportToDate = PersistentData.AfstemToDate;

                        PersistentData.ReportPage.SetRptAfstemDates(PersistentData.ReportFromDate, PersistentData.ReportToDate);
                    }

                    ShowPanels(PersistentData.ReportPage.GridView);
                    PersistentData.ReportPage.ShowPage(GetSelectedAccountId());

                    JustShowPage(PersistentData.Pages.Report);
                    tabButtonUc4.Checked = true;
                    break;

                case PersistentData.Pages.UserSettings:
                    HidePanels();
                    pagestc.SelectedTabPage = usersettingstp;
                    brugername.Checked = true;
                    break;

                case PersistentData.Pages.Settings:
                    HidePanels();
                    pagestc.SelectedTabPage = systemsettingstp;
                    // The system settings control is activated after its tab is selected.
                    PersistentData.SystemSettingsUc.ActivatePanel();
                    BtnOpsaetning.Checked = true;
                    break;

                case PersistentData.Pages.FaqPage:
                    HidePanels();
                    if (WebView2Helper.WebViewIsInstalled())
                    {
                        pagestc.SelectedTabPage = faqtp;
                        BtnFaq.Checked = true;
                    }
                    else
                    {
                        Process.Start(SystemData.Instance.FaqUrl);
                    }
                    break;

                default:
                    // Support is not handled here and would throw; OnButtonClick intercepts it
                    // before calling ShowPage.
                    throw new ArgumentOutOfRangeException(nameof(page), page, null);
            }
            _lastPage = page;
        }

        /// <summary>
        /// Support opens the support view and leaves the current page, check states and _lastPage
        /// unchanged. Every other button is checked immediately and then passed to ShowPage.
        /// </summary>
        private void OnButtonClick(object sender, TabButtonUc e)
        {
            var page = (PersistentData.Pages)e.Tag;
            if (page == PersistentData.Pages.Support)
            {
                ShowSupport();
                supportbtn.Checked = false;
                return;
            }

            RemoveChecked();
            e.Checked = true;
            ShowPage(page);
        }

        #endregion

        #endregion

        #region Data and Settings

        private void startupTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so a slow load cannot cause a second tick to start it
            // again.
            startupTimer.Stop();

            try
            {
                PersistentData.Dates();

                Program.SplashForm.StatusText = Resources.MainForm_startupTimer_Tick_Indlæser_data___;

                StartupLoadData();


                // Bank sync runs at startup only when the system setting enables it and
                // SystemData.ShouldUpdateBank agrees.
                if (SystemData.Instance.SystemSetting.AktivateBankSyncOnStartup && SystemData.Instance.ShouldUpdateBank())
                {
                    Program.SplashForm.StatusText = Resources.MainForm_MainForm_Aktiverer_banksynkronisering___;
                    ForceBankSync();
                }

                Program.SplashForm.StatusText = Resources.MainForm_startupTimer_LoadSettings;
                LoadSettings();


                Program.SplashForm.StatusText = Resources.MainForm_startupTimer_LoadUI;
                LoadUi();
            }
            finally
            {
                // Everything in this finally runs even if loading throws: the form is shown, the
                // splash is closed and settings are checked, and the exception still propagates
                // afterwards.
                PersistentData.AllowShowDisplay = true;

                // The form becomes visible between StartTransition and EndTransition, with tab
                // updates suspended, so the appearance is handled as one transition.
                transitionManager1.StartTransition(dockPanel1);
                pagestc.BeginUpdate();
                try
                {
                    Visible = true;

                    SetDefaultSuperTipsInTitle();
                }
                finally
                {
                    pagestc.EndUpdate();
                    transitionManager1.EndTransition();

                    // The splash closes only after the main form is visible, so the user always
                    // sees one window or the other.
                    Program.SplashForm.Close();

                    EnsureSystemSettings();

                    // With DockAutoHide set, the panel is switched to auto-hide and then collapsed
                    // with Hide, so it starts closed instead of slid out.
                    dockPanel.Visibility = SystemData.Instance.UserSettings.DockAutoHide ? DockVisibility.AutoHide : DockVisibility.Visible;
                    if (dockPanel.Visibility == DockVisibility.AutoHide)
                    {
                        dockPanel.Hide();
                    }
                }
            }
        }

        #endregion

        #region BackgroundWorkers Start/Completed

        /// <summary>
        /// StatusStr is looked up from resources under the key EnumDisplayNames_ followed by the
        /// BankAccountState name. A null Status becomes the enum's zero value. A status with no
        /// matching resource key gets a null StatusStr, because ResourceManager.GetString returns
        /// null for a missing key.
        /// </summary>
        private void FixDisplayStrings(BankAccountList list)
        {
            foreach (var bankK in list)
                bankK.StatusStr = Resources.ResourceManager.GetString("EnumDisplayNames_"+((BankAccountState)bankK.Status.GetValueOrDefault()));
        }

        /// <summary>
        /// Display strings are filled in first, then the same list instance is handed to the
        /// address, report-date, tag and group workers in that order.
        /// </summary>
        private void HandleAdditionalBankData(BankAccountList bankAccountList)
        {
            FixDisplayStrings(bankAccountList);
            PersistentData.BackGroundWorkerHandler.AddressFinderWork.FindAdresses(bankAccountList);
            PersistentData.BackGroundWorkerHandler.ReportDateWork.FindReportDate(bankAccountList);
            PersistentData.BackGroundWorkerHandler.TagWork.HandleTags(bankAccountList);
            PersistentData.BackGroundWorkerHandler.GruppeWork.HandleGroups(bankAccountList);
        }

        #endregion
    }
}
