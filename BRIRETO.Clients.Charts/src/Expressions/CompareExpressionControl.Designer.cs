namespace BRIRETO.Clients.Charts.Expressions
{
    partial class CompareExpressionControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompareExpressionControl));
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tpBasic = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.cmbSign = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.rbExpr = new System.Windows.Forms.RadioButton();
            this.rbConst = new System.Windows.Forms.RadioButton();
            this.cmbRight = new BRIRETO.Clients.Charts.Expressions.NamesComboBox();
            this.tbRight = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbPriorBar = new System.Windows.Forms.CheckBox();
            this.cmbLeft = new BRIRETO.Clients.Charts.Expressions.NamesComboBox();
            this.tpAdvanced = new System.Windows.Forms.TabPage();
            this.ExpressionCtrl = new BRIRETO.Clients.Charts.Expressions.ExpressionControl();
            this.tabControl.SuspendLayout();
            this.tpBasic.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tpAdvanced.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            resources.ApplyResources(this.tabControl, "tabControl");
            this.tabControl.Controls.Add(this.tpBasic);
            this.tabControl.Controls.Add(this.tpAdvanced);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tpBasic
            // 
            this.tpBasic.Controls.Add(this.tableLayoutPanel);
            resources.ApplyResources(this.tpBasic, "tpBasic");
            this.tpBasic.Name = "tpBasic";
            this.tpBasic.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.label3, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.cmbSign, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.tableLayoutPanel1, 2, 1);
            this.tableLayoutPanel.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // label3
            // 
            this.tableLayoutPanel.SetColumnSpan(this.label3, 3);
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cmbSign
            // 
            resources.ApplyResources(this.cmbSign, "cmbSign");
            this.cmbSign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSign.FormattingEnabled = true;
            this.cmbSign.Items.AddRange(new object[] {
            resources.GetString("cmbSign.Items"),
            resources.GetString("cmbSign.Items1"),
            resources.GetString("cmbSign.Items2"),
            resources.GetString("cmbSign.Items3"),
            resources.GetString("cmbSign.Items4"),
            resources.GetString("cmbSign.Items5")});
            this.cmbSign.Name = "cmbSign";
            this.cmbSign.SelectedIndexChanged += new System.EventHandler(this.cmbSign_SelectedIndexChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.rbExpr, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.rbConst, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.cmbRight, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.tbRight, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // rbExpr
            // 
            resources.ApplyResources(this.rbExpr, "rbExpr");
            this.rbExpr.Name = "rbExpr";
            this.rbExpr.TabStop = true;
            this.rbExpr.UseVisualStyleBackColor = true;
            this.rbExpr.CheckedChanged += new System.EventHandler(this.rbExpr_CheckedChanged);
            // 
            // rbConst
            // 
            resources.ApplyResources(this.rbConst, "rbConst");
            this.rbConst.Name = "rbConst";
            this.rbConst.TabStop = true;
            this.rbConst.UseVisualStyleBackColor = true;
            this.rbConst.CheckedChanged += new System.EventHandler(this.rbConst_CheckedChanged);
            // 
            // cmbRight
            // 
            this.cmbRight.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cmbRight.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(this.cmbRight, "cmbRight");
            this.cmbRight.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbRight.DropDownHeight = 150;
            this.cmbRight.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRight.FormattingEnabled = true;
            this.cmbRight.Name = "cmbRight";
            this.cmbRight.SelectedValueChanged += new System.EventHandler(this.cmbRight_SelectedValueChanged);
            // 
            // tbRight
            // 
            resources.ApplyResources(this.tbRight, "tbRight");
            this.tbRight.Name = "tbRight";
            this.tbRight.TextChanged += new System.EventHandler(this.tbRight_TextChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbPriorBar);
            this.panel1.Controls.Add(this.cmbLeft);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // cbPriorBar
            // 
            resources.ApplyResources(this.cbPriorBar, "cbPriorBar");
            this.cbPriorBar.Name = "cbPriorBar";
            this.cbPriorBar.UseVisualStyleBackColor = true;
            this.cbPriorBar.CheckedChanged += new System.EventHandler(this.cbPriorBar_CheckedChanged);
            // 
            // cmbLeft
            // 
            this.cmbLeft.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cmbLeft.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            resources.ApplyResources(this.cmbLeft, "cmbLeft");
            this.cmbLeft.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbLeft.DropDownHeight = 150;
            this.cmbLeft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLeft.FormattingEnabled = true;
            this.cmbLeft.Name = "cmbLeft";
            this.cmbLeft.SelectedIndexChanged += new System.EventHandler(this.cmbLeft_SelectedValueChanged);
            // 
            // tpAdvanced
            // 
            this.tpAdvanced.Controls.Add(this.ExpressionCtrl);
            resources.ApplyResources(this.tpAdvanced, "tpAdvanced");
            this.tpAdvanced.Name = "tpAdvanced";
            this.tpAdvanced.UseVisualStyleBackColor = true;
            // 
            // ExpressionCtrl
            // 
            this.ExpressionCtrl.AllowColoring = true;
            this.ExpressionCtrl.Calculator = null;
            resources.ApplyResources(this.ExpressionCtrl, "ExpressionCtrl");
            this.ExpressionCtrl.Expression = null;
            this.ExpressionCtrl.ExpressionBackColor = System.Drawing.SystemColors.Window;
            this.ExpressionCtrl.ExpressionForeColor = System.Drawing.SystemColors.WindowText;
            this.ExpressionCtrl.Name = "ExpressionCtrl";
            this.ExpressionCtrl.ReadOnly = false;
            this.ExpressionCtrl.Changed += new System.EventHandler(this.ExpressionCtrl_Changed);
            // 
            // CompareExpressionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabControl);
            this.Name = "CompareExpressionControl";
            this.tabControl.ResumeLayout(false);
            this.tpBasic.ResumeLayout(false);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tpAdvanced.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpBasic;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cmbSign;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.RadioButton rbExpr;
        private System.Windows.Forms.RadioButton rbConst;
        private NamesComboBox cmbRight;
        private System.Windows.Forms.TextBox tbRight;
        private System.Windows.Forms.TabPage tpAdvanced;
        private ExpressionControl ExpressionCtrl;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.CheckBox cbPriorBar;
        private NamesComboBox cmbLeft;
    }
}
