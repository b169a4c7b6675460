namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
    partial class AccountSelector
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
			this.rbTorlafenAccount = new System.Windows.Forms.RadioButton();
			this.rbExtAccount = new System.Windows.Forms.RadioButton();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.clearingHouseCombo = new BRIRETO.Clients.WinForms.Controls.Selectors.ClearingHouseCombo();
			this.edFirmID = new System.Windows.Forms.TextBox();
			this.edSpec = new System.Windows.Forms.TextBox();
			this.rbCh = new System.Windows.Forms.RadioButton();
			this.rbFirm = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.accountCombo = new BRIRETO.Clients.WinForms.Controls.Selectors.AccountCombo();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// btOk
			// 
			this.btOk.Location = new System.Drawing.Point(48, 189);
			// 
			// btCancel
			// 
			this.btCancel.Location = new System.Drawing.Point(129, 189);
			// 
			// rbTorlafenAccount
			// 
			this.rbTorlafenAccount.AutoSize = true;
			this.rbTorlafenAccount.Checked = true;
			this.rbTorlafenAccount.Location = new System.Drawing.Point(14, 18);
			this.rbTorlafenAccount.Name = "rbTorlafenAccount";
			this.rbTorlafenAccount.Size = new System.Drawing.Size(71, 17);
			this.rbTorlafenAccount.TabIndex = 2;
			this.rbTorlafenAccount.TabStop = true;
			this.rbTorlafenAccount.Text = "Account: ";
			this.rbTorlafenAccount.UseVisualStyleBackColor = true;
			this.rbTorlafenAccount.CheckedChanged += new System.EventHandler(this.rbTorlafenAccount_CheckedChanged);
			// 
			// rbExtAccount
			// 
			this.rbExtAccount.AutoSize = true;
			this.rbExtAccount.Location = new System.Drawing.Point(14, 41);
			this.rbExtAccount.Name = "rbExtAccount";
			this.rbExtAccount.Size = new System.Drawing.Size(106, 17);
			this.rbExtAccount.TabIndex = 3;
			this.rbExtAccount.Text = "External Account";
			this.rbExtAccount.UseVisualStyleBackColor = true;
			this.rbExtAccount.CheckedChanged += new System.EventHandler(this.rbTorlafenAccount_CheckedChanged);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.clearingHouseCombo);
			this.groupBox1.Controls.Add(this.edFirmID);
			this.groupBox1.Controls.Add(this.edSpec);
			this.groupBox1.Controls.Add(this.rbCh);
			this.groupBox1.Controls.Add(this.rbFirm);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(25, 64);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(216, 107);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			// 
			// clearingHouseCombo
			// 
			this.clearingHouseCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.clearingHouseCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.clearingHouseCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.clearingHouseCombo.DropDownHeight = 150;
			this.clearingHouseCombo.FormattingEnabled = true;
			this.clearingHouseCombo.IntegralHeight = false;
			this.clearingHouseCombo.Location = new System.Drawing.Point(104, 71);
			this.clearingHouseCombo.Name = "clearingHouseCombo";
			this.clearingHouseCombo.SelectedValue = null;
			this.clearingHouseCombo.Size = new System.Drawing.Size(103, 21);
			this.clearingHouseCombo.TabIndex = 9;
			// 
			// edFirmID
			// 
			this.edFirmID.Location = new System.Drawing.Point(71, 47);
			this.edFirmID.Name = "edFirmID";
			this.edFirmID.Size = new System.Drawing.Size(136, 20);
			this.edFirmID.TabIndex = 6;
			// 
			// edSpec
			// 
			this.edSpec.Location = new System.Drawing.Point(71, 22);
			this.edSpec.Name = "edSpec";
			this.edSpec.Size = new System.Drawing.Size(136, 20);
			this.edSpec.TabIndex = 5;
			// 
			// rbCh
			// 
			this.rbCh.AutoSize = true;
			this.rbCh.Location = new System.Drawing.Point(6, 72);
			this.rbCh.Name = "rbCh";
			this.rbCh.Size = new System.Drawing.Size(100, 17);
			this.rbCh.TabIndex = 4;
			this.rbCh.Text = "Clearing House:";
			this.rbCh.UseVisualStyleBackColor = true;
			this.rbCh.CheckedChanged += new System.EventHandler(this.rbTorlafenAccount_CheckedChanged);
			// 
			// rbFirm
			// 
			this.rbFirm.AutoSize = true;
			this.rbFirm.Checked = true;
			this.rbFirm.Location = new System.Drawing.Point(6, 48);
			this.rbFirm.Name = "rbFirm";
			this.rbFirm.Size = new System.Drawing.Size(64, 17);
			this.rbFirm.TabIndex = 3;
			this.rbFirm.TabStop = true;
			this.rbFirm.Text = "Firm ID: ";
			this.rbFirm.UseVisualStyleBackColor = true;
			this.rbFirm.CheckedChanged += new System.EventHandler(this.rbTorlafenAccount_CheckedChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(21, 25);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Spec:";
			// 
			// accountCombo
			// 
			this.accountCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.accountCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.accountCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.accountCombo.DropDownHeight = 150;
			this.accountCombo.FormattingEnabled = true;
			this.accountCombo.IntegralHeight = false;
			this.accountCombo.Location = new System.Drawing.Point(83, 17);
			this.accountCombo.Name = "accountCombo";
			this.accountCombo.SelectedValue = null;
			this.accountCombo.Size = new System.Drawing.Size(149, 21);
			this.accountCombo.TabIndex = 8;
			// 
			// AccountSelector
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(253, 224);
			this.Controls.Add(this.accountCombo);
			this.Controls.Add(this.rbExtAccount);
			this.Controls.Add(this.rbTorlafenAccount);
			this.Controls.Add(this.groupBox1);
			this.Name = "AccountSelector";
			this.Text = "Select Account";
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this.btOk, 0);
			this.Controls.SetChildIndex(this.btCancel, 0);
			this.Controls.SetChildIndex(this.rbTorlafenAccount, 0);
			this.Controls.SetChildIndex(this.rbExtAccount, 0);
			this.Controls.SetChildIndex(this.accountCombo, 0);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rbTorlafenAccount;
        private System.Windows.Forms.RadioButton rbExtAccount;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox edSpec;
        private System.Windows.Forms.RadioButton rbCh;
        private System.Windows.Forms.RadioButton rbFirm;
        private System.Windows.Forms.Label label1;
		private BRIRETO.Clients.WinForms.Controls.Selectors.AccountCombo accountCombo;
        private System.Windows.Forms.TextBox edFirmID;
		private BRIRETO.Clients.WinForms.Controls.Selectors.ClearingHouseCombo clearingHouseCombo;
    }
}
