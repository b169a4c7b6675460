using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.Trader.Dialogs
{
    /// <summary>A web page (a video tutorial, the API examples) in a window of its own.</summary>
    internal class VideoTutorialDialog : DialogBase
    {
        public VideoTutorialDialog(string url, string caption, Icon icon)
        {
            var browser = new BrowserPanel { Dock = DockStyle.Fill };
            Text = caption;
            Icon = icon;
            ClientSize = new Size(800, 600);
            MinimizeBox = true;
            ShowInTaskbar = true;
            Controls.Add(browser);
            browser.SafeNavigate(url);
        }
    }
}
