namespace BRIRETO.Clients.WinForms.Dialogs
{
    partial class RegexPatternDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegexPatternDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.edTestString = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btOk = new System.Windows.Forms.Button();
            this.edResult = new System.Windows.Forms.TextBox();
            this.edPattern = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // edTestString
            // 
            resources.ApplyResources(this.edTestString, "edTestString");
            this.edTestString.Name = "edTestString";
            this.edTestString.TextChanged += new System.EventHandler(this.edPattern_TextChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            // 
            // edResult
            // 
            this.edResult.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.edResult, "edResult");
            this.edResult.Name = "edResult";
            this.edResult.ReadOnly = true;
            // 
            // edPattern
            // 
            resources.ApplyResources(this.edPattern, "edPattern");
            this.edPattern.Name = "edPattern";
            this.edPattern.TextChanged += new System.EventHandler(this.edPattern_TextChanged);
            // 
            // RegexPatternDialog
            // 
            this.AcceptButton = this.btOk;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.edResult);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.edTestString);
            this.Controls.Add(this.edPattern);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RegexPatternDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox edTestString;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.TextBox edResult;
        private System.Windows.Forms.TextBox edPattern;
    }
}
