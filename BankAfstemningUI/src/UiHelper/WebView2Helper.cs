/*
 * Reports whether a WebView2 runtime is available by asking for its version string and treating
 * any exception as not installed.
 */
using Microsoft.Web.WebView2.Core;

namespace BankAfstemningUI.UiHelper {
    public static class WebView2Helper {
        public static bool WebViewIsInstalled() {
            try {
                _ = CoreWebView2Environment.GetAvailableBrowserVersionString();
                return true;
            } catch {
                return false;
            }
        }
    }
}
