/*
 * Shows the quick-start web page in an embedded browser sized from Global.Labeling and lets the
 * user choose whether it opens at startup. The caller passes the current setting, shows the
 * dialog, then reads OpenQuickStart back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    public class QuickStartDialog : DialogBase
    {
        /// <summary>
        /// Copied into the checkbox on load and back from it only when Close is clicked, so closing
        /// the window any other way keeps the value passed in.
        /// </summary>
        public bool OpenQuickStart;
        public String URL;

        public QuickStartDialog(bool OpenQuickStart)
        {
            InitializeComponent();
            // Turns off drag-and-drop, the context menu, script error popups, scrollbars and
            // keyboard shortcuts.
            wbStart.SafeInitializeBrowser(browser =>
            {
                browser.AllowWebBrowserDrop = false;
                browser.IsWebBrowserContextMenuEnabled = false;
                browser.ScriptErrorsSuppressed = true;
                browser.ScrollBarsEnabled = false;
                browser.WebBrowserShortcutsEnabled = false;
            });
            this.StoreParameters = false;

            URL = Global.Labeling.QuickStartUrl;

            this.OpenQuickStart = OpenQuickStart;

            this.ClientSize = new Size(Global.Labeling.QuickStartWidth, Global.Labeling.QuickStartHeight);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // URL is read here, not in the constructor, so a caller can replace it before showing
            // the dialog.
            wbStart.SafeNavigate(URL);
            cbShowOnStartup.Checked = OpenQuickStart;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            OpenQuickStart = cbShowOnStartup.Checked;
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private BRIRETO.WinForms.Controls.BrowserPanel wbStart;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.CheckBox cbShowOnStartup;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuickStartDialog));
            this.wbStart = new BRIRETO.WinForms.Controls.BrowserPanel();
            this.btnClose = new System.Windows.Forms.Button();
            this.cbShowOnStartup = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // wbStart
            // 
            this.wbStart.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.wbStart, "wbStart");
            this.wbStart.DocumentText = "";
            this.wbStart.Name = "wbStart";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.BackColor = System.Drawing.SystemColors.Control;
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // cbShowOnStartup
            // 
            resources.ApplyResources(this.cbShowOnStartup, "cbShowOnStartup");
            this.cbShowOnStartup.BackColor = System.Drawing.Color.Transparent;
            this.cbShowOnStartup.Name = "cbShowOnStartup";
            this.cbShowOnStartup.UseVisualStyleBackColor = false;
            // 
            // QuickStartDialog
            // 
            this.AcceptButton = this.btnClose;
            this.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.cbShowOnStartup);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.wbStart);
            this.Name = "QuickStartDialog";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
