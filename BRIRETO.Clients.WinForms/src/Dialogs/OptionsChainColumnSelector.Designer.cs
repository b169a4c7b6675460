namespace BRIRETO.Clients.WinForms.Dialogs
{
    partial class OptionsChainColumnSelector
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel pnlType;
        private System.Windows.Forms.Label lblType;
        private Clients.WinForms.Dialogs.OptionChainColumnTypeCombo cbType;
        private System.Windows.Forms.CheckBox cbColumnsSync;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsChainColumnSelector));
            this.pnlType = new System.Windows.Forms.Panel();
            this.cbType = new BRIRETO.Clients.WinForms.Dialogs.OptionChainColumnTypeCombo();
            this.lblType = new System.Windows.Forms.Label();
            this.cbColumnsSync = new System.Windows.Forms.CheckBox();
            this.pnlType.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlType
            // 
            resources.ApplyResources(this.pnlType, "pnlType");
            this.pnlType.Controls.Add(this.cbType);
            this.pnlType.Controls.Add(this.lblType);
            this.pnlType.Name = "pnlType";
            // 
            // cbType
            // 
            this.cbType.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbType.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbType.DropDownHeight = 150;
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.FormattingEnabled = true;
            this.cbType.InitialValue = Clients.WinForms.Controls.OptionsChain.OptionChainColumnType.Call;
            resources.ApplyResources(this.cbType, "cbType");
            this.cbType.Name = "cbType";
            this.cbType.SelectedValue = Clients.WinForms.Controls.OptionsChain.OptionChainColumnType.Put;
            this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbType_SelectedIndexChanged);
            // 
            // lblType
            // 
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.Name = "lblType";
            // 
            // cbColumnsSync
            // 
            resources.ApplyResources(this.cbColumnsSync, "cbColumnsSync");
            this.cbColumnsSync.Checked = true;
            this.cbColumnsSync.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbColumnsSync.Name = "cbColumnsSync";
            this.cbColumnsSync.UseVisualStyleBackColor = true;
            this.cbColumnsSync.CheckedChanged += new System.EventHandler(this.cbColumnsSync_CheckedChanged);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbColumnsSync);
            this.Controls.Add(this.pnlType);
            this.Name = "OptionsChainColumnSelector";
            this.Controls.SetChildIndex(this.pnlType, 0);
            this.Controls.SetChildIndex(this.cbColumnsSync, 0);
            this.pnlType.ResumeLayout(false);
            this.pnlType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
