using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Controls;

namespace BRIRETO.WinForms.Dialogs
{
    /// <summary> Shows a web page inside the application </summary>
    public class WebBrowserDialog : DialogBase
    {
        private readonly BrowserPanel _browser = new BrowserPanel { Dock = DockStyle.Fill };

        public WebBrowserDialog()
        {
            ClientSize = new Size(800, 600);
            MinimizeBox = true;
            ShowInTaskbar = true;
            Controls.Add(_browser);
        }

        public static void ViewLink(string link, string title, bool modal)
        {
            var dialog = new WebBrowserDialog { Text = title };
            dialog._browser.SafeNavigate(link);
            if (modal)
            {
                using (dialog)
                    dialog.ShowDialog();
            }
            else
                dialog.Show(LastActiveForm);
        }
    }
}
