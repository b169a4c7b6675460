// Stand-in for the Windows Community Toolkit WebView control (Microsoft.Toolkit.Forms.UI.Controls),
// a Windows-only browser not served here. Only the members SSOauth2 (LantaNo's src/Vendors/TDAmeritrade)
// calls; nothing in LantaNo creates that form. A plain control: it renders no page, so Navigate
// raises no events and running script throws NotSupportedException.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT;

namespace Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT
{
    public class WebViewControlNavigationStartingEventArgs : EventArgs { public Uri Uri { get; set; } }
    public class WebViewControlNavigationCompletedEventArgs : EventArgs { public Uri Uri { get; set; } }
    public class WebViewControlDOMContentLoadedEventArgs : EventArgs { }
    public class WebViewControlContentLoadingEventArgs : EventArgs { }
}

namespace Microsoft.Toolkit.Forms.UI.Controls
{
    public class WebView : Control, ISupportInitialize
    {
        public event EventHandler<WebViewControlNavigationStartingEventArgs> NavigationStarting;
        public event EventHandler<WebViewControlNavigationCompletedEventArgs> NavigationCompleted;
        public event EventHandler<WebViewControlDOMContentLoadedEventArgs> DOMContentLoaded;
        public event EventHandler<WebViewControlContentLoadingEventArgs> ContentLoading;

        public Uri Source { get; private set; }

        public void BeginInit() { }
        public void EndInit() { }

        public void Navigate(string source) { Source = new Uri(source); }

        public void Navigate(Uri requestUri, HttpMethod method, string content, IEnumerable<KeyValuePair<string, string>> headers) { Source = requestUri; }

        public string InvokeScript(string scriptName, params string[] arguments)
        {
            throw new NotSupportedException("WebView stand-in: no script engine");
        }

        public Task<string> InvokeScriptAsync(string scriptName, params string[] arguments)
        {
            throw new NotSupportedException("WebView stand-in: no script engine");
        }
    }
}
