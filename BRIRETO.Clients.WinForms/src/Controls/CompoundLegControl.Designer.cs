namespace BRIRETO.Clients.WinForms.Controls
{
    partial class CompoundLegControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompoundLegControl));
            this.rbBuy = new System.Windows.Forms.RadioButton();
            this.qtyCombo = new BRIRETO.Clients.WinForms.Controls.QuantityEditor();
            this.rbSell = new System.Windows.Forms.RadioButton();
            this.tbContract = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // rbBuy
            // 
            resources.ApplyResources(this.rbBuy, "rbBuy");
            this.rbBuy.BackColor = System.Drawing.SystemColors.Control;
            this.rbBuy.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbBuy.Name = "rbBuy";
            this.rbBuy.UseVisualStyleBackColor = false;
            this.rbBuy.Click += new System.EventHandler(this.rbBuy_Click);
            // 
            // qtyCombo
            // 
            resources.ApplyResources(this.qtyCombo, "qtyCombo");
            this.qtyCombo.FormattingEnabled = true;
            this.qtyCombo.Items.AddRange(new object[] {
            resources.GetString("qtyCombo.Items"),
            resources.GetString("qtyCombo.Items1"),
            resources.GetString("qtyCombo.Items2"),
            resources.GetString("qtyCombo.Items3"),
            resources.GetString("qtyCombo.Items4"),
            resources.GetString("qtyCombo.Items5"),
            resources.GetString("qtyCombo.Items6"),
            resources.GetString("qtyCombo.Items7")});
            this.qtyCombo.MaxValue = 100;
            this.qtyCombo.Name = "qtyCombo";
            this.qtyCombo.Value = 0;
            this.qtyCombo.SelectedValueChanged += new System.EventHandler(this.qtyCombo_SelectedValueChanged);
            this.qtyCombo.TextChanged += new System.EventHandler(this.qtyCombo_TextChanged);
            // 
            // rbSell
            // 
            resources.ApplyResources(this.rbSell, "rbSell");
            this.rbSell.BackColor = System.Drawing.SystemColors.Control;
            this.rbSell.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbSell.Name = "rbSell";
            this.rbSell.UseVisualStyleBackColor = false;
            this.rbSell.Click += new System.EventHandler(this.rbBuy_Click);
            // 
            // tbContract
            // 
            resources.ApplyResources(this.tbContract, "tbContract");
            this.tbContract.BackColor = System.Drawing.SystemColors.Window;
            this.tbContract.Name = "tbContract";
            this.tbContract.ReadOnly = true;
            this.tbContract.TabStop = false;
            // 
            // CompoundLegControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tbContract);
            this.Controls.Add(this.rbBuy);
            this.Controls.Add(this.rbSell);
            this.Controls.Add(this.qtyCombo);
            this.Name = "CompoundLegControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private QuantityEditor qtyCombo;
        private System.Windows.Forms.RadioButton rbSell;
        public System.Windows.Forms.TextBox tbContract;
        private System.Windows.Forms.RadioButton rbBuy;

    }
}
