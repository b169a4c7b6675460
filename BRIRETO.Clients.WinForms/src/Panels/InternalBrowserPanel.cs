/*
 * Base panel that fills itself with a browser control, turns off drop, context menu, shortcuts and
 * script error popups, and navigates to the subclass's address when it loads.
 */
using BRIRETO.WinForms.Docking;
using System.Drawing;

namespace BRIRETO.Clients.WinForms.Panels
{
    public abstract class InternalBrowserPanel : BasePanel
    {
        System.ComponentModel.IContainer components;
        private BRIRETO.WinForms.Controls.BrowserPanel wb;

        protected InternalBrowserPanel()
        {
            InitializeComponent();
            // The browser settings are applied through SafeInitializeBrowser rather than set
            // directly on the control.
            wb.SafeInitializeBrowser(browser =>
            {
                browser.AllowWebBrowserDrop = false;
                browser.IsWebBrowserContextMenuEnabled = false;
                browser.ScriptErrorsSuppressed = true;
                browser.ScrollBarsEnabled = true;
                browser.WebBrowserShortcutsEnabled = false;
            }); 
        }


        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            // Navigation waits until OnLoad, so the subclass's UrlToNavigate is read once at load,
            // not in the constructor.
            wb.SafeNavigate(UrlToNavigate);
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InternalBrowserPanel));
            this.wb = new BRIRETO.WinForms.Controls.BrowserPanel();
            this.SuspendLayout();
            // 
            // wb
            // 
            this.wb.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.wb, "wb");
            this.wb.DocumentText = "";
            this.wb.Name = "wb";
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.wb);
            this.Name = "InternalBrowserPanel";
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// Each subclass supplies the address to show.
        /// </summary>
        protected abstract string UrlToNavigate
        {
            get;
        }
    }
}
