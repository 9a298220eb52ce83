/*
 * Hosts a WebView2 browser in a dialog that shows a web authorization page and closes itself once
 * the browser reaches the redirect address. The constructor creates the browser and starts
 * navigation to the auth URL. Once the browser core is ready, both navigation-completed and
 * source-changed events inspect the current URL. When waiting for a code, a URL of the redirect
 * address followed by "?code=" or "/?code=" fills Code from the query and closes with OK.
 * Otherwise, a URL starting with the redirect address but lacking "?code=" closes with OK. Browser
 * data lives in a form-specific user data folder, and the context menu gains commands to clear
 * cache or autofill data and to click an account element.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;
using KonvToolbox;
using BankAfstemningUI.Utility;
using Microsoft.Web.WebView2.WinForms;
using System.Web;

namespace BankAfstemningUI
{
    public partial class AddAccountForm : Form
    {
        /// <summary>
        /// Prefix compared against the browser's absolute URL; when empty or whitespace, the
        /// plain-return check in CheckForDoneReturn never closes the dialog.
        /// </summary>
        private readonly string _redirectUrl;
        private readonly string _title;
        /// <summary>
        /// When false, CheckforCode returns at once, so Code is never set and only
        /// CheckForDoneReturn can close the dialog with OK.
        /// </summary>
        private readonly bool _waitForCode;
        private readonly UiHelper.FormSettingsHandler _formSettingsHandler;
        private WebView2 _browser;
        private const string ClearCacheStr = "Clear cache";
        private const string ClearHistoryStr = "Clear history";
        private const string CheckStr = "Check";

        /// <summary>
        /// Holds the decoded "code" query value, written only by CheckforCode just before closing
        /// with OK; it stays null when the dialog closes any other way.
        /// </summary>
        public string Code { get; protected set; }

        public AddAccountForm(string authUrl, string redirectUrl, string title, bool waitForCode)
        {
            _redirectUrl = redirectUrl;
            InitializeComponent();
            AddControl(authUrl);
            _title = title;
            // Called after _title is assigned, so the caption starts as the plain title with no
            // page title appended.
            UpdateTitle("");

            _formSettingsHandler = new UiHelper.FormSettingsHandler(this, "AddAccountForm");
            _waitForCode = waitForCode;
        }

        /// <summary>
        /// Opret webview i panelet og tilføj dette.
        /// </summary>
        /// <param name="authUrl"></param>
        public void AddControl(string authUrl)
        {
            _browser = new WebView2()
            {
                Location = new System.Drawing.Point(0, 0)
            };
            // The creation properties are assigned before this method's first await, so they are
            // in place before the Source assignment below can start browser initialization; the
            // handlers are attached only after the core exists.
            InitializeBrowserAsync();
            // Without the WebView2 runtime the control cannot paint (under Mono it throws on every
            // paint), so it is left out of the form, as the other browser views are.
            if (UiHelper.WebView2Helper.WebViewIsInstalled())
            {
                webbrowserpnl.Controls.Add(_browser);
            }
            _browser.Dock = DockStyle.Fill;


            // Navigation starts here; its completion is caught by the NavigationCompleted handler
            // attached in InitializeBrowserAsync.
            _browser.Source = new Uri(authUrl);

        }
        private async void InitializeBrowserAsync()
        {
            if (_browser == null) {
                return;
            }
            // A dedicated user data folder keeps this dialog's cookies, cache and saved passwords
            // in one place on disk, which the context-menu clear commands act on.
            var WebView2UserData = PathHelper.DataPath(Path.Combine("Bankafstemning", "AddAccountForm"));
            var options = new CoreWebView2CreationProperties() { UserDataFolder = WebView2UserData };
            _browser.CreationProperties = options;
            await _browser.EnsureCoreWebView2Async(null, null);
            _browser.CoreWebView2.DocumentTitleChanged += CoreWebView2_DocumentTitleChanged;
            _browser.CoreWebView2.NavigationCompleted += CoreWebView2_NavigationCompleted;
            _browser.CoreWebView2.SourceChanged += CoreWebView2_SourceChanged;
            _browser.CoreWebView2.Settings.IsPasswordAutosaveEnabled = true;
            _browser.CoreWebView2.ProcessFailed += CoreWebView2_ProcessFailed;
            _browser.CoreWebView2.ContextMenuRequested += CoreWebView2_ContextMenuRequested;
        }
        private void UpdateTitle(string title)
        {
            // Example: with _title "Bank" and page title "Login" the caption becomes
            // "Bank(Login)", with no space; a blank page title leaves just "Bank".
            var text = _title ?? string.Empty;
            if (!string.IsNullOrWhiteSpace(title))
            {
                text += "(" + title + ")";
            }

            Text = text;
        }
        private void CoreWebView2_DocumentTitleChanged(object sender, object e)
        {
            UpdateTitle(_browser?.CoreWebView2.DocumentTitle ?? string.Empty);
        }

        private async System.Threading.Tasks.Task ClearData(CoreWebView2BrowsingDataKinds coreWebView2BrowsingDataKinds)
        {
            if (_browser?.CoreWebView2 != null)
            {
                // The window from a hundred years back up to now covers all stored data of the
                // requested kinds.
                var now = DateTime.Now;
                await _browser.CoreWebView2.Profile.ClearBrowsingDataAsync(
                    coreWebView2BrowsingDataKinds,
                    now.AddYears(-100),
                    now
                );
            }
        }
        private async void ClearAutofillData(object sender, object e)
        {
            await ClearData(
                CoreWebView2BrowsingDataKinds.GeneralAutofill |
                CoreWebView2BrowsingDataKinds.PasswordAutosave
                );
        }
        private async void ClearCache(object sender, object e)
        {
            await ClearData(
                CoreWebView2BrowsingDataKinds.DiskCache |
                CoreWebView2BrowsingDataKinds.CacheStorage
                );
        }

        private void CoreWebView2_ProcessFailed(object sender, CoreWebView2ProcessFailedEventArgs e)
        {
            InitializeBrowserAsync();
        }
        /// <summary>
        /// Bliver kaldt når der bliver klikket på f.x. forward og der skal navigeres tilbage
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CoreWebView2_SourceChanged(object sender, CoreWebView2SourceChangedEventArgs e)
        {
            CheckforCode();
        }

        private void CoreWebView2_ContextMenuRequested(object sender, CoreWebView2ContextMenuRequestedEventArgs e)
        {
            if (_browser == null) {
                return;
            }
            //check that we haven't all ready added them
            var m = e.MenuItems.ToList();
            // Prevent multiple addition when you invoke the context menu twice
            if (!m.Exists(c => c.Label.Equals(ClearCacheStr)))
            {
                CoreWebView2ContextMenuItem separator = _browser.CoreWebView2.Environment.CreateContextMenuItem("", null, CoreWebView2ContextMenuItemKind.Separator);
                e.MenuItems.Insert(e.MenuItems.Count, separator);

                CoreWebView2ContextMenuItem item = _browser.CoreWebView2.Environment.CreateContextMenuItem(ClearCacheStr, null, CoreWebView2ContextMenuItemKind.Command);
                item.CustomItemSelected += ClearCache;
                e.MenuItems.Insert(e.MenuItems.Count, item);
            }
            if (!m.Exists(c => c.Label.Equals(ClearHistoryStr)))
            {
                // Despite its label, this item clears general autofill entries and saved
                // passwords, not navigation history.
                CoreWebView2ContextMenuItem item = _browser.CoreWebView2.Environment.CreateContextMenuItem(ClearHistoryStr, null, CoreWebView2ContextMenuItemKind.Command);
                item.CustomItemSelected += ClearAutofillData;
                e.MenuItems.Insert(e.MenuItems.Count, item);
            }

            if (!m.Exists(c => c.Label.Equals(CheckStr)))
            {
                CoreWebView2ContextMenuItem item = _browser.CoreWebView2.Environment.CreateContextMenuItem(CheckStr, null, CoreWebView2ContextMenuItemKind.Command);
                item.CustomItemSelected += CheckSite;
                e.MenuItems.Insert(e.MenuItems.Count, item);
            }

        }
        private void CheckSite(object sender, object e)
        {
            // Clicks the first element with tag aiia-account, if the page has one; the script's
            // result is not awaited.
            _browser.CoreWebView2.ExecuteScriptAsync(
@"
    var elem = document.querySelector('aiia-account');
    if (elem) {
        elem.click();
    }
");
        }
        private void CoreWebView2_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // The done-return check runs first but ignores redirect URLs containing "?code=",
            // leaving them to CheckforCode. Example: a redirect R and URL R?code=abc skip the
            // first check, then set Code to "abc" and close.
            CheckForDoneReturn();
            CheckforCode();
        }

        private void CheckForDoneReturn()
        {
            if (_browser == null)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(_redirectUrl))
            {
                return;
            }

            var currentUrl = _browser.Source.AbsoluteUri;


            if (currentUrl.StartsWith(_redirectUrl))
            {

                // Only "?code=" is tested; a code placed after another query parameter counts as
                // a plain return and closes the dialog with Code still null.
                if (!currentUrl.Contains("?code="))
                {

                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }
        private void CheckforCode()
        {
            if (_browser == null)
            {
                return;
            }
            if (!_waitForCode)
            {
                return;
            }
            // AbsoluteUri is the normalized URL, so _redirectUrl must match that exact form,
            // including any trailing slash, for the Contains tests below.
            var currentUrl = _browser.Source.AbsoluteUri;

            // The match needs the redirect address followed directly by "/?code=" or "?code=".
            if (currentUrl.Contains(_redirectUrl + "/?code=") || currentUrl.Contains(_redirectUrl + "?code="))
            {
                var uri = new Uri(currentUrl);
                // ParseQueryString URL-decodes the value; with a repeated key, such as
                // code=a&code=b, Get returns the comma-joined "a,b".
                Code = HttpUtility.ParseQueryString(uri.Query).Get("code");
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void AddAccountForm_Shown(object sender, EventArgs e)
        {
            this.EnsureFormIsVisible(800, 1000);
        }

        private void AddAccountForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saved under the "AddAccountForm" key given in the constructor and restored on Load,
            // so the dialog reopens where it was last closed.
            _formSettingsHandler.SaveLastPosition();
        }

        private void AddAccountForm_Load(object sender, EventArgs e)
        {
            _formSettingsHandler.SetLastPosition();
        }

        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // Closing without setting DialogResult gives the caller Cancel, with Code still null.
            Close();
        }
    }
}
