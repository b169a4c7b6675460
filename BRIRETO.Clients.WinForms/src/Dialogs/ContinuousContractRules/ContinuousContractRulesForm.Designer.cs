namespace BRIRETO.Clients.WinForms.Dialogs.ContinuousContractRules
{
    partial class ContinuousContractRulesForm
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContinuousContractRulesForm));
            this.pBackPanel = new System.Windows.Forms.Panel();
            this.pSearchControlHolder = new System.Windows.Forms.Panel();
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.lblSearch = new System.Windows.Forms.Label();
            this.pRight = new System.Windows.Forms.Panel();
            this.pRule = new System.Windows.Forms.Panel();
            this.pSplicing = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.bSave = new System.Windows.Forms.Button();
            this.lBaseSymbol = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.bRestoreDefault = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bClose = new System.Windows.Forms.Button();
            this.cbAdjustment = new SplicingRulePriceAdjustmentComboBox();
            this.cbType = new SplicingRuleTypeComboBox();
            this.pBackPanel.SuspendLayout();
            this.pRight.SuspendLayout();
            this.pRule.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pBackPanel
            // 
            this.pBackPanel.Controls.Add(this.pSearchControlHolder);
            this.pBackPanel.Controls.Add(this.tbSearch);
            this.pBackPanel.Controls.Add(this.lblSearch);
            resources.ApplyResources(this.pBackPanel, "pBackPanel");
            this.pBackPanel.Name = "pBackPanel";
            // 
            // pSearchControlHolder
            // 
            resources.ApplyResources(this.pSearchControlHolder, "pSearchControlHolder");
            this.pSearchControlHolder.Name = "pSearchControlHolder";
            // 
            // tbSearch
            // 
            resources.ApplyResources(this.tbSearch, "tbSearch");
            this.tbSearch.Name = "tbSearch";
            // 
            // lblSearch
            // 
            resources.ApplyResources(this.lblSearch, "lblSearch");
            this.lblSearch.Name = "lblSearch";
            // 
            // pRight
            // 
            this.pRight.Controls.Add(this.pRule);
            this.pRight.Controls.Add(this.panel1);
            resources.ApplyResources(this.pRight, "pRight");
            this.pRight.Name = "pRight";
            // 
            // pRule
            // 
            this.pRule.Controls.Add(this.pSplicing);
            this.pRule.Controls.Add(this.panel4);
            resources.ApplyResources(this.pRule, "pRule");
            this.pRule.Name = "pRule";
            // 
            // pSplicing
            // 
            resources.ApplyResources(this.pSplicing, "pSplicing");
            this.pSplicing.Name = "pSplicing";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.bSave);
            this.panel4.Controls.Add(this.lBaseSymbol);
            this.panel4.Controls.Add(this.label1);
            this.panel4.Controls.Add(this.bRestoreDefault);
            this.panel4.Controls.Add(this.label3);
            this.panel4.Controls.Add(this.cbAdjustment);
            this.panel4.Controls.Add(this.label4);
            this.panel4.Controls.Add(this.cbType);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // bSave
            // 
            resources.ApplyResources(this.bSave, "bSave");
            this.bSave.Name = "bSave";
            this.bSave.UseVisualStyleBackColor = true;
            this.bSave.Click += new System.EventHandler(this.bSave_Click);
            // 
            // lBaseSymbol
            // 
            resources.ApplyResources(this.lBaseSymbol, "lBaseSymbol");
            this.lBaseSymbol.Name = "lBaseSymbol";
            this.lBaseSymbol.UseMnemonic = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // bRestoreDefault
            // 
            resources.ApplyResources(this.bRestoreDefault, "bRestoreDefault");
            this.bRestoreDefault.Name = "bRestoreDefault";
            this.bRestoreDefault.UseVisualStyleBackColor = true;
            this.bRestoreDefault.Click += new System.EventHandler(this.bRestoreDefault_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.bClose);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // bClose
            // 
            resources.ApplyResources(this.bClose, "bClose");
            this.bClose.Name = "bClose";
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // cbAdjustment
            // 
            this.cbAdjustment.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbAdjustment.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbAdjustment.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbAdjustment.DropDownHeight = 150;
            this.cbAdjustment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAdjustment.FormattingEnabled = true;
            resources.ApplyResources(this.cbAdjustment, "cbAdjustment");
            this.cbAdjustment.Name = "cbAdjustment";
            this.cbAdjustment.SelectedValue = default(BRIRETO.Api.Values.Contracts.Continuous.SplicingRulePriceAdjustment);
            this.cbAdjustment.SelectedIndexChanged += new System.EventHandler(this.cbAdjustment_SelectedIndexChanged);
            // 
            // cbType
            // 
            this.cbType.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cbType.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cbType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbType.DropDownHeight = 150;
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.FormattingEnabled = true;
            resources.ApplyResources(this.cbType, "cbType");
            this.cbType.Name = "cbType";
            this.cbType.SelectedValue = BRIRETO.Api.Values.Contracts.Continuous.SplicingRuleType.SpotMonth;
            this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbType_SelectedIndexChanged);
            // 
            // ContinuousContractRulesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pRight);
            this.Controls.Add(this.pBackPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "ContinuousContractRulesForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ContinuousContractRulesForm_Closing);
            this.Closed += new System.EventHandler(this.ContinuousContractRulesForm_Closed);
            this.pBackPanel.ResumeLayout(false);
            this.pBackPanel.PerformLayout();
            this.pRight.ResumeLayout(false);
            this.pRule.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pBackPanel;
        private System.Windows.Forms.Panel pRight;
        private System.Windows.Forms.Panel pSplicing;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button bRestoreDefault;
        private System.Windows.Forms.Label label3;
        private SplicingRulePriceAdjustmentComboBox cbAdjustment;
        private System.Windows.Forms.Label label4;
        private SplicingRuleTypeComboBox cbType;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button bClose;
        private System.Windows.Forms.Label lBaseSymbol;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button bSave;
        private System.Windows.Forms.Panel pRule;
        private System.Windows.Forms.Panel pSearchControlHolder;
        private System.Windows.Forms.TextBox tbSearch;
        private System.Windows.Forms.Label lblSearch;
    }
}
