/*
 * Shows a web-hosted message page inside the control, plus a label announcing a newer licensed
 * version or test-data use. The constructor formats the page URL from settings and hands it to
 * AddControl, which either embeds a WebView2 browser and starts its asynchronous setup, or,
 * without WebView2, adds a button that opens the page outside the application. After setup, each
 * completed navigation and each look-and-feel style change sets the page text colour to contrast
 * with the group's background. LoadInfo and the header button both run CheckVersion, which
 * rebuilds the label and reloads the browser.
 */
namespace BankAfstemningUI.Components {
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Diagnostics;
    using global::System.Drawing;
    using global::System.IO;
    using global::System.Reflection;
    using global::System.Windows.Forms;
    using global::BankAfstemning;
    using global::DevExpress.LookAndFeel;
    using global::DevExpress.Utils;
    using global::DevExpress.Utils.Svg;
    using global::DevExpress.XtraBars.Docking2010;
    using global::DevExpress.XtraEditors;
    using global::Microsoft.Web.WebView2.Core;
    using global::Microsoft.Web.WebView2.WinForms;
    using global::BankAfstemningUI.UiHelper;
    using global::KonvToolbox;

    public partial class WebMessagesUc : UserControl {
        #region Fields 

        /// <summary>
        /// Stays null when WebView2 is not installed, because AddControl then adds the fallback
        /// button instead.
        /// </summary>
        private WebView2          _browser;
        /// <summary>
        /// Only these scrolling and navigation keys reach the page; WebView2_KeyDown marks every
        /// other key as handled.
        /// </summary>
        private readonly List<Keys> _validKeys = new List<Keys> {
            Keys.Up,
            Keys.Down,
            Keys.Left,
            Keys.Right,
            Keys.PageUp,
            Keys.PageDown,
            Keys.Home,
            Keys.End
        };

        #endregion Fields

        #region Constructors

        public WebMessagesUc() {
            this.InitializeComponent();

            // Returning here keeps the designer from reading SystemData and creating a browser.
            if (this.IsInDesignMode) {
                return;
            }

            // A skin change alters the group's background, so the page text colour has to be
            // recomputed.
            UserLookAndFeel.Default.StyleChanged += this.Default_StyleChanged;
            // MessagesUrl is a format string whose {0} receives the language, with "da" used when
            // the setting is null.
            this.AddControl(string.Format(SystemData.Instance.MessagesUrl, SystemData.Instance.UserSettings.Language ?? "da"));
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// DesignMode is still false inside a constructor, so the LicenseManager check covers the
        /// call from the constructor.
        /// </summary>
        protected bool IsInDesignMode => this.DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime;

        #endregion Properties

        #region Methods

        public void LoadInfo() => this.SetMessages();

        private void SetMessages() => this.CheckVersion();

        /// <summary>
        /// The navigation handler never reads its event args, so passing null just reapplies the
        /// text colour for the current background.
        /// </summary>
        private void Default_StyleChanged(object sender, EventArgs e) => this.WebView2_NavigationCompleted(sender, null);

        public void AddControl(string url) {
            // The URL is kept in the Tag so that double-clicking the group can open it externally.
            this.messagesgc.Tag = url;
            try {
                if (WebView2Helper.WebViewIsInstalled()) {
                    this._browser = new WebView2 { Location = new Point(0, 0) };
                    // Not awaited: setup continues after the browser is added and its Source set,
                    // and setup failures are logged with the "2_" prefix.
                    this.InitializeBrowserAsync();
                    this.panelControl2.Controls.Add(this._browser);
                    this._browser.Dock = DockStyle.Fill;
                    this._browser.Source = new Uri(url);
                }
                else {
                    // The button's Tag carries the URL that ShowMessages opens.
                    var btn = new SimpleButton {
                                                   Dock = DockStyle.Top,
                                                   Tag = url,
                                                   Text = Properties.Resources.WebMessagesUc_AddControl_Vis_meddelelser
                                               };
                    btn.Click += this.ShowMessages;
                    this.panelControl2.Controls.Add(btn);
                }
            }
            catch (Exception ex) {
                // The "3_" prefix separates failures here from the "2_" setup failures.
                SystemData.Instance.LogHandler.Log(EventLogEntryType.Error, "3_" + ex.Message);
            }
        }

        private void ShowMessages(object sender, EventArgs e) {
            if (sender is SimpleButton button) {
                Process.Start(button.Tag.ToString());
            }
        }

        private async void InitializeBrowserAsync() {
            if (!WebView2Helper.WebViewIsInstalled()) {
                return;
            }
            
            if (this._browser == null) {
                return;
            }

            try {
                // CreationProperties only take effect when set before EnsureCoreWebView2Async
                // creates the core.
                var appdata = PathHelper.DataPath(Path.Combine("Bankafstemning", "AddAccountForm"));
                this._browser.CreationProperties = new CoreWebView2CreationProperties {
                                                                                          UserDataFolder = appdata
                                                                                      };

                await this._browser.EnsureCoreWebView2Async(null, null);

                // A transparent background lets the group's skin colour show behind the page.
                this._browser.DefaultBackgroundColor = Color.Transparent;

                this._browser.CoreWebView2.Settings.IsPasswordAutosaveEnabled = true;

                // Handlers are attached only after setup succeeds, so CoreWebView2 exists whenever
                // they run.
                this._browser.NavigationCompleted += this.WebView2_NavigationCompleted;
                this._browser.KeyDown             += this.WebView2_KeyDown;
                this._browser.CoreWebView2.ContextMenuRequested += this.CoreWebView2_ContextMenuRequested;
            }
            catch (Exception ex) {
                SystemData.Instance.LogHandler.Log(EventLogEntryType.Error, "2_" + ex.Message);
            }
        }
        
        private void WebView2_KeyDown(object sender, KeyEventArgs e) {
            if (!WebView2Helper.WebViewIsInstalled()) {
                return;
            }

            if (this._validKeys.Contains(e.KeyCode)) {
                return;
            }

            e.Handled = true;
        }

        private void CoreWebView2_ContextMenuRequested(object sender, CoreWebView2ContextMenuRequestedEventArgs e) {
            if (!WebView2Helper.WebViewIsInstalled()) {
                return;
            }

            // Marking the request handled stops the browser's own context menu from appearing.
            e.Handled = true;
        }


        public bool IsColorDark(Color color) {
            // Weighted luma from the RGB channels, on a 0–255 scale. Pure red (255,0,0) gives
            // 76.2, which counts as dark; mid grey (128,128,128) gives exactly 128, which does
            // not.
            var brightness = 0.299 * color.R + 0.587 * color.G + 0.114 * color.B;
            
            return brightness < 128;
        }
        private async void WebView2_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e) {
            if (!WebView2Helper.WebViewIsInstalled()) {
                return;
            }

            // When the style-change path runs before the browser is set up, the missing browser
            // throws, and that exception is swallowed here.
            try {
                if (this.IsColorDark(this.messagesgc.BackColor)) {
                    await this._browser.CoreWebView2.ExecuteScriptAsync("document.body.style.color = 'white';");
                } else {
                    await this._browser.CoreWebView2.ExecuteScriptAsync("document.body.style.color = 'black';");
                }
            }
            catch {
                // ignored
            }
        }

        private void CheckVersion() {
            // Clearing the label first keeps repeated calls from piling up text; the tooltip
            // always mirrors the text.
            this.nyversionlbl.Visible = false;
            this.nyversionlbl.Text = "";
            this.nyversionlbl.ToolTip = this.nyversionlbl.Text;
            var programVersion = Assembly.GetEntryAssembly()?.GetName().Version;
            if (SystemData.Instance.LicenseVersion != null) {
                var nyVersion = SystemData.Instance.LicenseVersion;
                if (programVersion < nyVersion) {
                    this.nyversionlbl.Visible = true;
                    this.nyversionlbl.Text = string.Format(Properties.Resources.MessagesUc_CheckVersion_Version__0__er_nu_tilgaengelig__, SystemData.Instance.LicenseVersion);
                    this.nyversionlbl.ToolTip = this.nyversionlbl.Text;
                    // The notification is sent again on every CheckVersion call that finds a newer
                    // version, as long as the setting is on.
                    if (SystemData.Instance.UserSettings.NotifyOnNewVesion) {
                        Program.WindowsNotificationClass.SendNewVersionNotification(this.nyversionlbl.Text);
                    }
                }
            }

            if (SystemData.Instance.UseTestApi) {
                this.nyversionlbl.Visible     =  true;
                // The test-data notice is appended on a new line, so with no version text the
                // label starts with a line break.
                this.nyversionlbl.Text        += Environment.NewLine + Properties.Resources.MessagesUc_CheckVersion_Bemaerk__du_benytter_demodata_fra_bankdataleverandoer_;
                this.nyversionlbl.ToolTip =  this.nyversionlbl.Text;
            }
            
            if (!WebView2Helper.WebViewIsInstalled()) {
                return;
            }

            try {
                // Reloading refreshes the messages whenever the version check is rerun.
                this._browser.Reload();
            }
            catch {
                // ignored
            }
        }

        private void RedirectToDownloadsite() => ProcessStarter.Start(SystemData.Instance.DownloadSiteUrl, false);

        private void nyversionlbl_Click(object sender, EventArgs e) => this.RedirectToDownloadsite();

        /// <summary>
        /// The header button reruns the version check, which also reloads the messages.
        /// </summary>
        private void messagesgc_CustomButtonClick(object sender, BaseButtonEventArgs e) => this.SetMessages();

        private void MessagesUc_Load(object sender, EventArgs e) {
            // Replaces the designer's 24x24 icon size; the icon itself depends on the licence
            // type.
            nyversionlbl.ImageOptions.SvgImageSize = new Size(28, 28);
            nyversionlbl.ImageOptions.SvgImage = SystemData.Instance.ProgramLicens == BankafstemningEnum.LicensType.Plus ? Properties.Resources.NewPlusIcon : Properties.Resources.NewBasisIcon;
        }

        /// <summary>
        /// Opens the URL stored in the Tag by AddControl.
        /// </summary>
        private void messagesgc_DoubleClick(object sender, EventArgs e) => Process.Start(this.messagesgc.Tag.ToString());
        #endregion Methods
    }
}
