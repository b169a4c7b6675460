using BRIRETO.WinForms.Classes;
using LanguageExt;
using LanguageExt.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using static LanguageExt.Prelude;

namespace BRIRETO.WinForms.Dialogs {
    public class AboutDialog : DialogBase {
        private GroupBox groupBox1;
        private PictureBox pictureBox1;
        private Panel panel5;
        private Label label3;
        private Label lbVersion;
        private Label lbCopyright;
        private Label lbName;
        private readonly Container components = null;

        public System.Reflection.Assembly Assembly = System.Reflection.Assembly.GetEntryAssembly();
        private readonly String AppTitle = String.Empty;
        private LinkLabel linkLabel1;
        public AboutDialog() {
            InitializeComponent();

            AppTitle = UIGlobal.Labeling.AppTitle;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the layout exists and the global title
        /// is assigned before both values are overwritten.
        /// </summary>
        public AboutDialog(System.Reflection.Assembly Assembly, String AppTitle)
            : this() {
            this.Assembly = Assembly;
            this.AppTitle = AppTitle;
        }
        protected override void Dispose(bool disposing) {
            if(disposing) {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Построение визуального компонента
        private void InitializeComponent() {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutDialog));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.label3 = new System.Windows.Forms.Label();
            this.lbCopyright = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.lbVersion = new System.Windows.Forms.Label();
            this.lbName = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.linkLabel1);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.lbCopyright);
            this.groupBox1.Controls.Add(this.panel5);
            this.groupBox1.Controls.Add(this.lbVersion);
            this.groupBox1.Controls.Add(this.lbName);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Click += new System.EventHandler(this.License_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // lbCopyright
            // 
            resources.ApplyResources(this.lbCopyright, "lbCopyright");
            this.lbCopyright.Name = "lbCopyright";
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.Silver;
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // lbVersion
            // 
            resources.ApplyResources(this.lbVersion, "lbVersion");
            this.lbVersion.Name = "lbVersion";
            // 
            // lbName
            // 
            resources.ApplyResources(this.lbName, "lbName");
            this.lbName.Name = "lbName";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // AboutDialog
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.groupBox1);
            this.Name = "AboutDialog";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.AboutDialog_KeyPress);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
        #region Поиск информации в сборке
        /// <summary>
        /// Returns the first attribute of type T declared directly on Assembly, ignoring inherited
        /// ones. When none is declared it returns default(T), which is null for the attribute
        /// classes used here.
        /// </summary>
        private T GetAssemblyAttr<T>() {
            object[] attributes = Assembly.GetCustomAttributes(typeof(T), false);
            if(attributes.Length == 0)
                return default(T);
            return (T)attributes[0];
        }
        private String GetCopyright() {
            AssemblyCopyrightAttribute ca = GetAssemblyAttr<AssemblyCopyrightAttribute>();
            if(ca != null)
                return ca.Copyright;
            return "";
        }
        /// <summary>
        /// Builds the localized word for Version, then a space and the four-part assembly version.
        /// A space and the informational version are appended only when that attribute exists.
        /// </summary>
        private String GetVersion() {
            AssemblyInformationalVersionAttribute av = GetAssemblyAttr<AssemblyInformationalVersionAttribute>();
            return Resources.Localize("Version") + " " +
                Assembly.GetName().Version + (av != null ? " " + av.InformationalVersion : "");
        }
        #endregion
        /// <summary>
        /// Labels are filled here rather than in a constructor, so an Assembly assigned after
        /// construction is still used. In the designer nothing is filled and the global settings
        /// are not consulted.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            if(!DesignMode) {
                lbName.Text = AppTitle;
                pictureBox1.Image = UIGlobal.Labeling.Logo;
                lbVersion.Text = GetVersion();
                lbCopyright.Text = GetCopyright();
            }
        }

        /// <summary>
        /// Pressing the key whose character code is 24 while exactly Ctrl and Shift are held throws
        /// an exception. Its message carries a new GUID, so each throw can be told apart.
        /// </summary>
        private void AboutDialog_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            if (e.KeyChar == (char)24 && ModifierKeys == (Keys.Control | Keys.Shift))
                throw new Exception("Test exception " + Guid.NewGuid());
        }

        /// <summary>
        /// Shows the licence text only when it could be read; otherwise the click does nothing.
        /// </summary>
        private void License_Click(object sender, EventArgs e) {
            var text = GetLicenseText();
            text.IfSome(text1 => MessageBox.Show(text1));
        }

        /// <summary>
        /// Reads License.txt relative to the process current directory. Any exception, such as a
        /// missing file or denied access, becomes None instead of propagating.
        /// </summary>
        private Option<string> GetLicenseText() {
            try {
                return File.ReadAllText("License.txt");
            }
            catch { 
                return None;
            }
        }
    }
}
