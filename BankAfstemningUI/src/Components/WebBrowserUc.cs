/*
 * Hosts a WebView2 browser that opens the FAQ address on construction, passes only navigation keys
 * and F on to the page, and replaces the right-click menu with Open in browser and Refresh
 * commands. AddControl creates the browser and sets its Source. InitializeBrowserAsync is started
 * without being awaited; it sets the profile folder and, once the core is ready, attaches the key
 * and menu handlers.
 */
namespace BankAfstemningUI.Components
{
    using BankAfstemning;
    using KonvToolbox;
    using Microsoft.Web.WebView2.Core;
    using Microsoft.Web.WebView2.WinForms;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using UiHelper;

    public partial class WebBrowserUc : UserControl
    {
        #region Variables

        private WebView2 _browser;
        private const string BrowserStr = "Open in browser";
        private const string RefreshStr = "Refresh";
        /// <summary>
        /// Arrows, Page Up (Prior), Page Down (Next), Home, End and F; KeyCode carries no
        /// modifiers, so Ctrl+F also counts as F.
        /// </summary>
        private readonly List<Keys> _validKeys = new List<Keys> { Keys.Up, Keys.Down, Keys.Left, Keys.Right, Keys.Prior, Keys.Next, Keys.Home, Keys.End, Keys.F };

        #endregion Variables

        #region Constructor

        public WebBrowserUc()
        {
            this.InitializeComponent();

            // No browser is created while the control is hosted in the Windows Forms designer.
            if (this.DesignMode)
            {
                return;
            }

            this.AddControl(SystemData.Instance.FaqUrl);
        }

        #endregion Constructor

        #region Methods

        public void AddControl(string url)
        {
            this._browser = new WebView2 {Location = new Point(0, 0)};
            // Runs synchronously up to its first await, so CreationProperties is set before Source
            // is assigned below.
            this.InitializeBrowserAsync();
            this.Controls.Add(this._browser);
            this._browser.Dock = DockStyle.Fill;
            this._browser.Source = new Uri(url);
        }

        private async void InitializeBrowserAsync()
        {
            if (!WebView2Helper.WebViewIsInstalled())
            {
                return;
            }
            if (this._browser == null)
            {
                return;
            }

            var fullDirPath = PathHelper.DataPath(Path.Combine("Bankafstemning", "AddAccountForm"));
            // CreationProperties only takes effect if it is set before the core is created, hence
            // before EnsureCoreWebView2Async.
            this._browser.CreationProperties = new CoreWebView2CreationProperties { UserDataFolder = fullDirPath };
            await this._browser.EnsureCoreWebView2Async(null, null);
            this._browser.DefaultBackgroundColor = Color.Transparent;
            this._browser.CoreWebView2.Settings.IsPasswordAutosaveEnabled = true;
            // Handlers are attached after the await because CoreWebView2 is null until
            // initialization completes.
            this._browser.KeyDown += this.WebView2_KeyDown;
            this._browser.CoreWebView2.ContextMenuRequested += this.CoreWebView2_ContextMenuRequested;
        }

        private void WebView2_KeyDown(object sender, KeyEventArgs e)
        {
            if (!WebView2Helper.WebViewIsInstalled())
            {
                return;
            }
            // Keys outside _validKeys are marked handled; F5, for example, is not listed, so it is
            // flagged.
            if (!this._validKeys.Contains(e.KeyCode))
            {
                e.Handled = true;
            }
        }

        private void CoreWebView2_ContextMenuRequested(object sender, CoreWebView2ContextMenuRequestedEventArgs e)
        {
            if (!WebView2Helper.WebViewIsInstalled())
            {
                return;
            }
            if (this._browser == null)
            {
                return;
            }
            // Default entries are dropped, leaving only the two custom commands, each appended at
            // the current end so they keep this order.
            e.MenuItems.Clear();
            var menu = this._browser.CoreWebView2.Environment.CreateContextMenuItem($"{BrowserStr}", null, CoreWebView2ContextMenuItemKind.Command);
            menu.CustomItemSelected += this.OpenInBrowser;
            e.MenuItems.Insert(e.MenuItems.Count, menu);

            menu = this._browser.CoreWebView2.Environment.CreateContextMenuItem($"{RefreshStr}", null, CoreWebView2ContextMenuItemKind.Command);
            menu.CustomItemSelected += this.RefreshSite;
            e.MenuItems.Insert(e.MenuItems.Count, menu);
        }

        private void RefreshSite(object sender, object e)
        {
            if (!WebView2Helper.WebViewIsInstalled())
            {
                return;
            }
            try
            {
                this._browser.Reload();
            }
            catch
            {
            }
        }

        private void OpenInBrowser(object sender, object e)
        {
            var source = this._browser.Source;
            // Only http and https addresses are passed on; a file or data URI returns without
            // launching anything.
            if (source.Scheme != Uri.UriSchemeHttp && source.Scheme != Uri.UriSchemeHttps)
            {
                return;
            }
            // The absolute URI is handed to Process.Start for the system to open.
            System.Diagnostics.Process.Start(source.AbsoluteUri);
        }

        #endregion Methods
    }
}
