using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
    partial class DailyLossLimitSetupDialog
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DateTimePicker cbDateFrom;
        private DateTimePicker cbDateTo;
        private DateTimePicker cbTimeFrom;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private CheckBox chbDateInterval;
        private CheckBox chbTimeInterval;
        private GroupBox gbDDL;
        private Button btOk;
        private Button btCancel;
        private RadioButton rbIntervals;
        private RadioButton rbAlways;
        private GroupBox gbIntervals;
        private CheckBox chbMonitoringEnabled;
        private Label lbMonitoringState;
        private Panel pnTimeInterval;
        private Panel pnDateInterval;
        private DateTimePicker cbTimeTo;
        private ContextMenuStrip contextMenuStripLog;
        private ToolStripMenuItem clearToolStripMenuItem;
        private Label lbWarningText;
        private Panel panel1;
        private Splitter splitter1;
        private GroupBox gbLog;
        private TextBox edLog;
        private GroupBox gbActions;
        private Button btTest;
        private Button btRemove;
        private Button btAdd;
        private DailyLossRuleListView lvdailyLossRules;
        private Label label1;
        private BRIRETO.Clients.WinForms.Controls.Selectors.AccountCombo accountCombo;
        private Button btApply;
        private Button btResetAll;
        private Button btReset;
    private ListView lvNewRule;
    private ColumnHeader columnHeader4;
    private ColumnHeader columnHeader5;
    private ColumnHeader columnHeader1;
    private ColumnHeader columnHeader2;
    private CaseBox cbField;
    private CaseBox cbOperand;
    private CaseBox cbActions;
    private NumericUpDown edValue;
    private CheckBox chbAlert;
    private FlowLayoutPanel pnFlow;
    private Label label2;
        private ColumnHeader columnHeader3;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(DailyLossLimitSetupDialog));
            this.cbDateFrom = new System.Windows.Forms.DateTimePicker();
            this.cbDateTo = new System.Windows.Forms.DateTimePicker();
            this.cbTimeFrom = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.chbDateInterval = new System.Windows.Forms.CheckBox();
            this.chbTimeInterval = new System.Windows.Forms.CheckBox();
            this.gbDDL = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.gbLog = new System.Windows.Forms.GroupBox();
            this.edLog = new System.Windows.Forms.TextBox();
            this.contextMenuStripLog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gbActions = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.pnFlow = new System.Windows.Forms.FlowLayoutPanel();
            this.cbField = new BRIRETO.WinForms.Dialogs.CaseBox();
            this.cbOperand = new BRIRETO.WinForms.Dialogs.CaseBox();
            this.edValue = new System.Windows.Forms.NumericUpDown();
            this.cbActions = new BRIRETO.WinForms.Dialogs.CaseBox();
            this.chbAlert = new System.Windows.Forms.CheckBox();
            this.lvNewRule = new System.Windows.Forms.ListView();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.btReset = new System.Windows.Forms.Button();
            this.btResetAll = new System.Windows.Forms.Button();
            this.btRemove = new System.Windows.Forms.Button();
            this.btAdd = new System.Windows.Forms.Button();
            this.btTest = new System.Windows.Forms.Button();
            this.lvdailyLossRules = new BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit.DailyLossRuleListView();
            this.rbIntervals = new System.Windows.Forms.RadioButton();
            this.rbAlways = new System.Windows.Forms.RadioButton();
            this.gbIntervals = new System.Windows.Forms.GroupBox();
            this.pnTimeInterval = new System.Windows.Forms.Panel();
            this.cbTimeTo = new System.Windows.Forms.DateTimePicker();
            this.pnDateInterval = new System.Windows.Forms.Panel();
            this.btOk = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.chbMonitoringEnabled = new System.Windows.Forms.CheckBox();
            this.lbMonitoringState = new System.Windows.Forms.Label();
            this.lbWarningText = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btApply = new System.Windows.Forms.Button();
            this.accountCombo = new BRIRETO.Clients.WinForms.Controls.Selectors.AccountCombo();
            this.gbDDL.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gbLog.SuspendLayout();
            this.contextMenuStripLog.SuspendLayout();
            this.gbActions.SuspendLayout();
            this.pnFlow.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edValue)).BeginInit();
            this.gbIntervals.SuspendLayout();
            this.pnTimeInterval.SuspendLayout();
            this.pnDateInterval.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbDateFrom
            // 
            resources.ApplyResources(this.cbDateFrom, "cbDateFrom");
            this.cbDateFrom.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.cbDateFrom.Name = "cbDateFrom";
            // 
            // cbDateTo
            // 
            resources.ApplyResources(this.cbDateTo, "cbDateTo");
            this.cbDateTo.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.cbDateTo.Name = "cbDateTo";
            // 
            // cbTimeFrom
            // 
            resources.ApplyResources(this.cbTimeFrom, "cbTimeFrom");
            this.cbTimeFrom.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.cbTimeFrom.Name = "cbTimeFrom";
            this.cbTimeFrom.ShowUpDown = true;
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
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // chbDateInterval
            // 
            resources.ApplyResources(this.chbDateInterval, "chbDateInterval");
            this.chbDateInterval.Checked = true;
            this.chbDateInterval.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbDateInterval.Name = "chbDateInterval";
            this.chbDateInterval.UseVisualStyleBackColor = true;
            this.chbDateInterval.CheckedChanged += new System.EventHandler(this.chbDateInterval_CheckedChanged);
            // 
            // chbTimeInterval
            // 
            resources.ApplyResources(this.chbTimeInterval, "chbTimeInterval");
            this.chbTimeInterval.Name = "chbTimeInterval";
            this.chbTimeInterval.UseVisualStyleBackColor = true;
            this.chbTimeInterval.CheckedChanged += new System.EventHandler(this.chbTimeInterval_CheckedChanged);
            // 
            // gbDDL
            // 
            resources.ApplyResources(this.gbDDL, "gbDDL");
            this.gbDDL.Controls.Add(this.panel1);
            this.gbDDL.Controls.Add(this.rbIntervals);
            this.gbDDL.Controls.Add(this.rbAlways);
            this.gbDDL.Controls.Add(this.gbIntervals);
            this.gbDDL.Name = "gbDDL";
            this.gbDDL.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.splitter1);
            this.panel1.Controls.Add(this.gbLog);
            this.panel1.Controls.Add(this.gbActions);
            this.panel1.Name = "panel1";
            // 
            // splitter1
            // 
            resources.ApplyResources(this.splitter1, "splitter1");
            this.splitter1.Name = "splitter1";
            this.splitter1.TabStop = false;
            // 
            // gbLog
            // 
            this.gbLog.Controls.Add(this.edLog);
            resources.ApplyResources(this.gbLog, "gbLog");
            this.gbLog.Name = "gbLog";
            this.gbLog.TabStop = false;
            // 
            // edLog
            // 
            this.edLog.BackColor = System.Drawing.SystemColors.Window;
            this.edLog.ContextMenuStrip = this.contextMenuStripLog;
            resources.ApplyResources(this.edLog, "edLog");
            this.edLog.Name = "edLog";
            this.edLog.ReadOnly = true;
            // 
            // contextMenuStripLog
            // 
            this.contextMenuStripLog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clearToolStripMenuItem});
            this.contextMenuStripLog.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStripLog, "contextMenuStripLog");
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            resources.ApplyResources(this.clearToolStripMenuItem, "clearToolStripMenuItem");
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // gbActions
            // 
            this.gbActions.Controls.Add(this.label2);
            this.gbActions.Controls.Add(this.pnFlow);
            this.gbActions.Controls.Add(this.lvNewRule);
            this.gbActions.Controls.Add(this.btReset);
            this.gbActions.Controls.Add(this.btResetAll);
            this.gbActions.Controls.Add(this.btRemove);
            this.gbActions.Controls.Add(this.btAdd);
            this.gbActions.Controls.Add(this.btTest);
            this.gbActions.Controls.Add(this.lvdailyLossRules);
            resources.ApplyResources(this.gbActions, "gbActions");
            this.gbActions.MinimumSize = new System.Drawing.Size(0, 108);
            this.gbActions.Name = "gbActions";
            this.gbActions.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // pnFlow
            // 
            this.pnFlow.Controls.Add(this.cbField);
            this.pnFlow.Controls.Add(this.cbOperand);
            this.pnFlow.Controls.Add(this.edValue);
            this.pnFlow.Controls.Add(this.cbActions);
            this.pnFlow.Controls.Add(this.chbAlert);
            resources.ApplyResources(this.pnFlow, "pnFlow");
            this.pnFlow.Name = "pnFlow";
            // 
            // cbField
            // 
            this.cbField.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbField.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbField.FormattingEnabled = true;
            resources.ApplyResources(this.cbField, "cbField");
            this.cbField.Name = "cbField";
            this.cbField.TextChanged += new System.EventHandler(this.cbField_TextChanged);
            this.cbField.SelectedIndexChanged += new System.EventHandler(this.cbField_TextChanged);
            // 
            // cbOperand
            // 
            this.cbOperand.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbOperand.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbOperand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOperand.FormattingEnabled = true;
            resources.ApplyResources(this.cbOperand, "cbOperand");
            this.cbOperand.Name = "cbOperand";
            this.cbOperand.TextChanged += new System.EventHandler(this.cbField_TextChanged);
            this.cbOperand.SelectedIndexChanged += new System.EventHandler(this.cbField_TextChanged);
            // 
            // edValue
            // 
            this.edValue.DecimalPlaces = 2;
            resources.ApplyResources(this.edValue, "edValue");
            this.edValue.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.edValue.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
            this.edValue.Name = "edValue";
            // 
            // cbActions
            // 
            this.cbActions.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbActions.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbActions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbActions.FormattingEnabled = true;
            resources.ApplyResources(this.cbActions, "cbActions");
            this.cbActions.Name = "cbActions";
            this.cbActions.SelectionChangeCommitted += new System.EventHandler(this.cbActions_SelectionChangeCommitted);
            // 
            // chbAlert
            // 
            this.chbAlert.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.chbAlert, "chbAlert");
            this.chbAlert.Name = "chbAlert";
            this.chbAlert.UseVisualStyleBackColor = false;
            this.chbAlert.CheckedChanged += new System.EventHandler(this.chbAlert_CheckedChanged);
            // 
            // lvNewRule
            // 
            resources.ApplyResources(this.lvNewRule, "lvNewRule");
            this.lvNewRule.BackColor = System.Drawing.SystemColors.Control;
            this.lvNewRule.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader4,
            this.columnHeader5,
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3});
            this.lvNewRule.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvNewRule.MinimumSize = new System.Drawing.Size(383, 0);
            this.lvNewRule.Name = "lvNewRule";
            this.lvNewRule.UseCompatibleStateImageBehavior = false;
            this.lvNewRule.View = System.Windows.Forms.View.Details;
            this.lvNewRule.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvNewRule_ColumnWidthChanged);
            this.lvNewRule.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.lvNewRule_ColumnWidthChanging);
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // btReset
            // 
            resources.ApplyResources(this.btReset, "btReset");
            this.btReset.Name = "btReset";
            this.btReset.UseVisualStyleBackColor = true;
            this.btReset.Click += new System.EventHandler(this.btReset_Click);
            // 
            // btResetAll
            // 
            resources.ApplyResources(this.btResetAll, "btResetAll");
            this.btResetAll.Name = "btResetAll";
            this.btResetAll.UseVisualStyleBackColor = true;
            this.btResetAll.Click += new System.EventHandler(this.btResetAll_Click);
            // 
            // btRemove
            // 
            resources.ApplyResources(this.btRemove, "btRemove");
            this.btRemove.Name = "btRemove";
            this.btRemove.UseVisualStyleBackColor = true;
            this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
            // 
            // btAdd
            // 
            resources.ApplyResources(this.btAdd, "btAdd");
            this.btAdd.Name = "btAdd";
            this.btAdd.UseVisualStyleBackColor = true;
            this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
            // 
            // btTest
            // 
            resources.ApplyResources(this.btTest, "btTest");
            this.btTest.Name = "btTest";
            this.btTest.UseVisualStyleBackColor = true;
            this.btTest.Click += new System.EventHandler(this.btTest_Click);
            // 
            // lvdailyLossRules
            // 
            resources.ApplyResources(this.lvdailyLossRules, "lvdailyLossRules");
            this.lvdailyLossRules.AllowColumnReorder = true;
            this.lvdailyLossRules.CheckBoxes = true;
            this.lvdailyLossRules.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            this.lvdailyLossRules.FullRowSelect = true;
            this.lvdailyLossRules.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvdailyLossRules.MultiSelect = false;
            this.lvdailyLossRules.Name = "lvdailyLossRules";
            this.lvdailyLossRules.OwnerDraw = true;
            this.lvdailyLossRules.SelectedIndexChanged += new System.EventHandler(this.dailyLossRuleListView_SelectedIndexChanged);
            this.lvdailyLossRules.SelectedObject = null;
            this.lvdailyLossRules.SelectedObjectChanged += new BRIRETO.WinForms.ExtListView.BaseExtListView<BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit.DailyLossRule, BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit.DailyLossRuleList>.OnSelectedObjectChangedEvent(this.dailyLossRuleListView_OnSelectedObjectChanged);
            this.lvdailyLossRules.SortColumn = "DailyLossRule";
            this.lvdailyLossRules.SortReverse = false;
            this.lvdailyLossRules.UseCompatibleStateImageBehavior = false;
            this.lvdailyLossRules.View = System.Windows.Forms.View.Details;
            this.lvdailyLossRules.VirtualMode = true;
            // 
            // rbIntervals
            // 
            resources.ApplyResources(this.rbIntervals, "rbIntervals");
            this.rbIntervals.Name = "rbIntervals";
            this.rbIntervals.TabStop = true;
            this.rbIntervals.UseVisualStyleBackColor = true;
            this.rbIntervals.CheckedChanged += new System.EventHandler(this.rbIntervals_CheckedChanged);
            // 
            // rbAlways
            // 
            resources.ApplyResources(this.rbAlways, "rbAlways");
            this.rbAlways.Checked = true;
            this.rbAlways.Name = "rbAlways";
            this.rbAlways.TabStop = true;
            this.rbAlways.UseVisualStyleBackColor = true;
            this.rbAlways.CheckedChanged += new System.EventHandler(this.rbIntervals_CheckedChanged);
            // 
            // gbIntervals
            // 
            this.gbIntervals.Controls.Add(this.pnTimeInterval);
            this.gbIntervals.Controls.Add(this.pnDateInterval);
            this.gbIntervals.Controls.Add(this.chbDateInterval);
            this.gbIntervals.Controls.Add(this.chbTimeInterval);
            resources.ApplyResources(this.gbIntervals, "gbIntervals");
            this.gbIntervals.Name = "gbIntervals";
            this.gbIntervals.TabStop = false;
            // 
            // pnTimeInterval
            // 
            this.pnTimeInterval.Controls.Add(this.cbTimeTo);
            this.pnTimeInterval.Controls.Add(this.cbTimeFrom);
            this.pnTimeInterval.Controls.Add(this.label6);
            this.pnTimeInterval.Controls.Add(this.label4);
            resources.ApplyResources(this.pnTimeInterval, "pnTimeInterval");
            this.pnTimeInterval.Name = "pnTimeInterval";
            // 
            // cbTimeTo
            // 
            resources.ApplyResources(this.cbTimeTo, "cbTimeTo");
            this.cbTimeTo.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.cbTimeTo.Name = "cbTimeTo";
            this.cbTimeTo.ShowUpDown = true;
            // 
            // pnDateInterval
            // 
            this.pnDateInterval.Controls.Add(this.cbDateFrom);
            this.pnDateInterval.Controls.Add(this.label3);
            this.pnDateInterval.Controls.Add(this.cbDateTo);
            this.pnDateInterval.Controls.Add(this.label5);
            resources.ApplyResources(this.pnDateInterval, "pnDateInterval");
            this.pnDateInterval.Name = "pnDateInterval";
            // 
            // btOk
            // 
            resources.ApplyResources(this.btOk, "btOk");
            this.btOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOk.Name = "btOk";
            this.btOk.UseVisualStyleBackColor = true;
            // 
            // btCancel
            // 
            resources.ApplyResources(this.btCancel, "btCancel");
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Name = "btCancel";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // chbMonitoringEnabled
            // 
            resources.ApplyResources(this.chbMonitoringEnabled, "chbMonitoringEnabled");
            this.chbMonitoringEnabled.Checked = true;
            this.chbMonitoringEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbMonitoringEnabled.Name = "chbMonitoringEnabled";
            this.chbMonitoringEnabled.UseVisualStyleBackColor = true;
            this.chbMonitoringEnabled.CheckedChanged += new System.EventHandler(this.chbMonitoringEnabled_CheckedChanged);
            // 
            // lbMonitoringState
            // 
            resources.ApplyResources(this.lbMonitoringState, "lbMonitoringState");
            this.lbMonitoringState.Name = "lbMonitoringState";
            // 
            // lbWarningText
            // 
            resources.ApplyResources(this.lbWarningText, "lbWarningText");
            this.lbWarningText.ForeColor = System.Drawing.Color.Red;
            this.lbWarningText.Name = "lbWarningText";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btApply
            // 
            resources.ApplyResources(this.btApply, "btApply");
            this.btApply.Name = "btApply";
            this.btApply.UseVisualStyleBackColor = true;
            this.btApply.Click += new System.EventHandler(this.btApply_Click);
            // 
            // accountCombo
            // 
            this.accountCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.accountCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.accountCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.accountCombo.DropDownHeight = 150;
            this.accountCombo.FormattingEnabled = true;
            resources.ApplyResources(this.accountCombo, "accountCombo");
            this.accountCombo.Name = "accountCombo";
            this.accountCombo.SelectedValue = null;
            this.accountCombo.SelectedIndexChanged += new System.EventHandler(this.accountCombo1_SelectedIndexChanged);
            // 
            // DailyLossLimitSetupDialog
            // 
            this.CancelButton = this.btCancel;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btApply);
            this.Controls.Add(this.accountCombo);
            this.Controls.Add(this.chbMonitoringEnabled);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btOk);
            this.Controls.Add(this.lbWarningText);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.lbMonitoringState);
            this.Controls.Add(this.gbDDL);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Name = "DailyLossLimitSetupDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DailyLossLimitSetupDialog_FormClosing);
            this.gbDDL.ResumeLayout(false);
            this.gbDDL.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.gbLog.ResumeLayout(false);
            this.gbLog.PerformLayout();
            this.contextMenuStripLog.ResumeLayout(false);
            this.gbActions.ResumeLayout(false);
            this.gbActions.PerformLayout();
            this.pnFlow.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.edValue)).EndInit();
            this.gbIntervals.ResumeLayout(false);
            this.gbIntervals.PerformLayout();
            this.pnTimeInterval.ResumeLayout(false);
            this.pnTimeInterval.PerformLayout();
            this.pnDateInterval.ResumeLayout(false);
            this.pnDateInterval.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

    }

    #endregion
  }
}
