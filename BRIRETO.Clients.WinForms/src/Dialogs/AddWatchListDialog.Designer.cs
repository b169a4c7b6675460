using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Dialogs
{
    partial class AddWatchListDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddWatchListDialog));
            this.chkCopyConfig = new System.Windows.Forms.CheckBox();
            this.chkCopySymbols = new System.Windows.Forms.CheckBox();
            this.cmbWatchlists = new BRIRETO.Clients.WinForms.Dialogs.AddWatchListDialog.QuotePanelsCombo();
            this.label1 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // chkCopyConfig
            // 
            resources.ApplyResources(this.chkCopyConfig, "chkCopyConfig");
            this.chkCopyConfig.Name = "chkCopyConfig";
            this.chkCopyConfig.UseVisualStyleBackColor = true;
            this.chkCopyConfig.CheckedChanged += new System.EventHandler(this.chkCopyConfig_CheckedChanged);
            // 
            // chkCopySymbols
            // 
            resources.ApplyResources(this.chkCopySymbols, "chkCopySymbols");
            this.chkCopySymbols.Name = "chkCopySymbols";
            this.chkCopySymbols.UseVisualStyleBackColor = true;
            this.chkCopySymbols.CheckedChanged += new System.EventHandler(this.chkCopyConfig_CheckedChanged);
            // 
            // cmbWatchlists
            // 
            this.cmbWatchlists.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbWatchlists.DropDownHeight = 150;
            this.cmbWatchlists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWatchlists.FormattingEnabled = true;
            resources.ApplyResources(this.cmbWatchlists, "cmbWatchlists");
            this.cmbWatchlists.Name = "cmbWatchlists";
            this.cmbWatchlists.SelectedValue = null;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            this.txtName.Name = "txtName";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // AddWatchListDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cmbWatchlists);
            this.Controls.Add(this.chkCopySymbols);
            this.Controls.Add(this.chkCopyConfig);
            this.Name = "AddWatchListDialog";
            this.Load += new System.EventHandler(this.AddWatchListDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkCopyConfig;
        private System.Windows.Forms.CheckBox chkCopySymbols;
        private QuotePanelsCombo cmbWatchlists;
        private Label label1;
        private TextBox txtName;
        private Label label2;
        private Button btnOK;
        private Button btnCancel;
        private Label label3;
    }
}
