/*
 * A panel that hosts a web page. Where the Windows WebBrowser control runs it hosts one; under
 * Mono (where WebBrowser does not work) it is a plain stand-in: a read-only text view showing the
 * address it was sent to, or the page text it was given with its markup removed.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace BRIRETO.WinForms.Controls
{
    public class BrowserPanel : Panel
    {
        private static readonly bool BrowserAvailable = Type.GetType("Mono.Runtime") == null;

        private readonly WebBrowser _browser;
        private readonly TextBox _text;
        private string _documentText = string.Empty;

        public BrowserPanel() : this(null)
        {
        }

        public BrowserPanel(Action<WebBrowser> initialize)
        {
            if (BrowserAvailable)
            {
                try
                {
                    _browser = new WebBrowser { Dock = DockStyle.Fill };
                    Controls.Add(_browser);
                }
                catch (Exception)
                {
                    _browser = null;
                }
            }
            if (_browser == null)
            {
                _text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, BorderStyle = BorderStyle.None };
                Controls.Add(_text);
            }
            SafeInitializeBrowser(initialize);
        }

        /// <summary>The hosted page's document; null in the stand-in.</summary>
        public HtmlDocument Document => _browser?.Document;

        public string Url { get; private set; }

        public string DocumentText
        {
            get => _browser != null ? _browser.DocumentText : _documentText;
            set
            {
                _documentText = value ?? string.Empty;
                if (_browser != null)
                    _browser.DocumentText = _documentText;
                else
                    _text.Text = PlainText(_documentText);
            }
        }

        public void SafeInitializeBrowser(Action<WebBrowser> initialize)
        {
            if (initialize != null)
                SafeAction(initialize);
        }

        /// <summary>Runs the action on the hosted browser; does nothing in the stand-in.</summary>
        public void SafeAction(Action<WebBrowser> action)
        {
            if (_browser != null && !_browser.IsDisposed)
                action(_browser);
        }

        public void SafeNavigate(string url)
        {
            Url = url;
            if (_browser != null)
                _browser.Navigate(url);
            else
                _text.Text = Classes.Resources.Localize("Web page") + ": " + url;
        }

        public override void Refresh()
        {
            base.Refresh();
            if (_browser != null)
                _browser.Refresh();
            else if (Url != null)
                SafeNavigate(Url);
        }

        private static string PlainText(string html)
        {
            var text = Regex.Replace(html, @"<(br|p|div|li|tr)\b[^>]*>", Environment.NewLine, RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", string.Empty);
            return System.Net.WebUtility.HtmlDecode(text).Trim();
        }
    }
}
