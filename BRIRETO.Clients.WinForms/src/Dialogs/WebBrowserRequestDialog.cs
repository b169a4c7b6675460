/*
 * Hosts a browser page that derived classes load: once the dialog is shown, DoRequest receives the
 * browser, and the loading label hides when a document completes.
 */
using System;
using System.Windows.Forms;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{   public partial class WebBrowserRequestDialog : DialogBase
    {
        public WebBrowserRequestDialog()
        {
            InitializeComponent();
            wb.DocumentCompleted += wb_DocumentCompleted;
        }

        /// <summary>
        /// Empty here, so nothing loads unless a derived class overrides it.
        /// </summary>
        protected virtual void DoRequest(WebBrowser wb)
        {
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            DoRequest(wb);             
        }

        private void wb_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            lbLoading.Visible = false; 
        }
        private void btClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
