namespace BRIRETO.Clients.Charts.Custom.Dialogs.Rapid
{
    partial class RapidEditorForm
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label3;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RapidEditorForm));
            this.menuParameters = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeries = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.actionList = new BRIRETO.WinForms.ActionList.ActionList(this.components);
            this.groupParameters = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actParamAdd = new BRIRETO.WinForms.ActionList.Action();
            this.actParamRemove = new BRIRETO.WinForms.ActionList.Action();
            this.actParamRename = new BRIRETO.WinForms.ActionList.Action();
            this.groupSeries = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actSeriesAdd = new BRIRETO.WinForms.ActionList.Action();
            this.actSeriesRemove = new BRIRETO.WinForms.ActionList.Action();
            this.actSeriesRename = new BRIRETO.WinForms.ActionList.Action();
            this.groupOperations = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actSave = new BRIRETO.WinForms.ActionList.Action();
            this.actCSharp = new BRIRETO.WinForms.ActionList.Action();
            this.actCompile = new BRIRETO.WinForms.ActionList.Action();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.gbResultSeries = new System.Windows.Forms.GroupBox();
            this.pnlColoringResults = new System.Windows.Forms.Panel();
            this.cmbMarkerStyle = new BRIRETO.Clients.Charts.Utils.ComboBoxMarkerStyle();
            this.lblMarkerStyle = new System.Windows.Forms.Label();
            this.cmbColoringWidth = new BRIRETO.Clients.Charts.Utils.ComboBoxWidth();
            this.lblColoringWidth = new System.Windows.Forms.Label();
            this.btnColoringColor = new System.Windows.Forms.Button();
            this.txtColor = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.linePropertiesControl = new BRIRETO.Clients.Charts.Utils.ChartStyleEditor();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbParamDefault = new System.Windows.Forms.TextBox();
            this.cmbParamType = new System.Windows.Forms.ComboBox();
            this.tbParamHint = new System.Windows.Forms.TextBox();
            this.lvParams = new ParameterExtListView();
            this.gbFormula = new System.Windows.Forms.GroupBox();
            this.expressionControl = new BRIRETO.Clients.Charts.Expressions.ExpressionControl();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cmbKind = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbFormula = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbSourceScale = new ScaleComboBox();
            this.cmbResultScale = new ScaleComboBox();
            this.tbCategory = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.treeIndicators = new BRIRETO.Clients.Charts.Controls.IndicatorTreeView();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.colorDialog = new BRIRETO.Clients.Charts.Custom.Colors.CustomColorDialog();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            this.menuParameters.SuspendLayout();
            this.menuSeries.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.gbResultSeries.SuspendLayout();
            this.pnlColoringResults.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gbFormula.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // menuParameters
            // 
            this.menuParameters.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.renameToolStripMenuItem,
            this.toolStripMenuItem3});
            this.menuParameters.Name = "menuParameters";
            resources.ApplyResources(this.menuParameters, "menuParameters");
            // 
            // toolStripMenuItem1
            // 
            this.actionList.SetAction(this.toolStripMenuItem1, "actParamAdd");
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // renameToolStripMenuItem
            // 
            this.actionList.SetAction(this.renameToolStripMenuItem, "actParamRename");
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            resources.ApplyResources(this.renameToolStripMenuItem, "renameToolStripMenuItem");
            // 
            // toolStripMenuItem3
            // 
            this.actionList.SetAction(this.toolStripMenuItem3, "actParamRemove");
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // menuSeries
            // 
            this.menuSeries.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem4,
            this.toolStripMenuItem5,
            this.removeToolStripMenuItem});
            this.menuSeries.Name = "menuSeries";
            resources.ApplyResources(this.menuSeries, "menuSeries");
            // 
            // toolStripMenuItem4
            // 
            this.actionList.SetAction(this.toolStripMenuItem4, "actSeriesAdd");
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // toolStripMenuItem5
            // 
            this.actionList.SetAction(this.toolStripMenuItem5, "actSeriesRename");
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // removeToolStripMenuItem
            // 
            this.actionList.SetAction(this.removeToolStripMenuItem, "actSeriesRemove");
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            resources.ApplyResources(this.removeToolStripMenuItem, "removeToolStripMenuItem");
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupParameters);
            this.actionList.ActionGroups.Add(this.groupSeries);
            this.actionList.ActionGroups.Add(this.groupOperations);
            this.actionList.DesignAtRuntime = false;
            this.actionList.Images = null;
            this.actionList.UpdateEnabled = true;
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // groupParameters
            // 
            this.groupParameters.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actParamAdd,
            this.actParamRemove,
            this.actParamRename});
            this.groupParameters.Name = "groupParameters";
            resources.ApplyResources(this.groupParameters, "groupParameters");
            // 
            // actParamAdd
            // 
            this.actParamAdd.Name = "actParamAdd";
            resources.ApplyResources(this.actParamAdd, "actParamAdd");
            this.actParamAdd.Click += new System.EventHandler(this.actParamAdd_Click);
            // 
            // actParamRemove
            // 
            this.actParamRemove.Name = "actParamRemove";
            resources.ApplyResources(this.actParamRemove, "actParamRemove");
            this.actParamRemove.Click += new System.EventHandler(this.actParamRemove_Click);
            // 
            // actParamRename
            // 
            this.actParamRename.Name = "actParamRename";
            resources.ApplyResources(this.actParamRename, "actParamRename");
            this.actParamRename.Click += new System.EventHandler(this.actParamRename_Click);
            // 
            // groupSeries
            // 
            this.groupSeries.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actSeriesAdd,
            this.actSeriesRemove,
            this.actSeriesRename});
            this.groupSeries.Name = "groupSeries";
            resources.ApplyResources(this.groupSeries, "groupSeries");
            // 
            // actSeriesAdd
            // 
            this.actSeriesAdd.Name = "actSeriesAdd";
            resources.ApplyResources(this.actSeriesAdd, "actSeriesAdd");
            this.actSeriesAdd.Click += new System.EventHandler(this.actSeriesAdd_Click);
            // 
            // actSeriesRemove
            // 
            this.actSeriesRemove.Name = "actSeriesRemove";
            resources.ApplyResources(this.actSeriesRemove, "actSeriesRemove");
            this.actSeriesRemove.Click += new System.EventHandler(this.actSeriesRemove_Click);
            // 
            // actSeriesRename
            // 
            this.actSeriesRename.Name = "actSeriesRename";
            resources.ApplyResources(this.actSeriesRename, "actSeriesRename");
            this.actSeriesRename.Click += new System.EventHandler(this.actSeriesRename_Click);
            // 
            // groupOperations
            // 
            this.groupOperations.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actSave,
            this.actCSharp,
            this.actCompile});
            this.groupOperations.Name = "groupOperations";
            resources.ApplyResources(this.groupOperations, "groupOperations");
            // 
            // actSave
            // 
            this.actSave.Image = ((System.Drawing.Image)(resources.GetObject("actSave.Image")));
            this.actSave.Name = "actSave";
            resources.ApplyResources(this.actSave, "actSave");
            this.actSave.Click += new System.EventHandler(this.actSave_Click);
            // 
            // actCSharp
            // 
            this.actCSharp.Image = ((System.Drawing.Image)(resources.GetObject("actCSharp.Image")));
            this.actCSharp.Name = "actCSharp";
            resources.ApplyResources(this.actCSharp, "actCSharp");
            this.actCSharp.Click += new System.EventHandler(this.actCSharp_Click);
            // 
            // actCompile
            // 
            this.actCompile.Image = ((System.Drawing.Image)(resources.GetObject("actCompile.Image")));
            this.actCompile.Name = "actCompile";
            resources.ApplyResources(this.actCompile, "actCompile");
            this.actCompile.Click += new System.EventHandler(this.actCompile_Click);
            // 
            // button3
            // 
            this.actionList.SetAction(this.button3, "actSave");
            resources.ApplyResources(this.button3, "button3");
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            // 
            // button2
            // 
            this.actionList.SetAction(this.button2, "actCSharp");
            resources.ApplyResources(this.button2, "button2");
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.actionList.SetAction(this.button1, "actCompile");
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.groupBox5);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Controls.Add(this.groupBox4);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.gbResultSeries);
            this.splitContainer1.Panel1.Controls.Add(this.groupBox1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gbFormula);
            // 
            // gbResultSeries
            // 
            this.gbResultSeries.Controls.Add(this.pnlColoringResults);
            this.gbResultSeries.Controls.Add(this.linePropertiesControl);
            resources.ApplyResources(this.gbResultSeries, "gbResultSeries");
            this.gbResultSeries.Name = "gbResultSeries";
            this.gbResultSeries.TabStop = false;
            // 
            // pnlColoringResults
            // 
            this.pnlColoringResults.Controls.Add(this.cmbMarkerStyle);
            this.pnlColoringResults.Controls.Add(this.lblMarkerStyle);
            this.pnlColoringResults.Controls.Add(this.cmbColoringWidth);
            this.pnlColoringResults.Controls.Add(this.lblColoringWidth);
            this.pnlColoringResults.Controls.Add(this.btnColoringColor);
            this.pnlColoringResults.Controls.Add(this.txtColor);
            this.pnlColoringResults.Controls.Add(this.label7);
            resources.ApplyResources(this.pnlColoringResults, "pnlColoringResults");
            this.pnlColoringResults.Name = "pnlColoringResults";
            // 
            // cmbMarkerStyle
            // 
            this.cmbMarkerStyle.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cmbMarkerStyle.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cmbMarkerStyle.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbMarkerStyle.DropDownHeight = 150;
            this.cmbMarkerStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMarkerStyle.FormattingEnabled = true;
            resources.ApplyResources(this.cmbMarkerStyle, "cmbMarkerStyle");
            this.cmbMarkerStyle.Name = "cmbMarkerStyle";
            this.cmbMarkerStyle.SelectedValue = BRIRETO.Clients.Charts.Details.MarkerStyle.Default;
            // 
            // lblMarkerStyle
            // 
            resources.ApplyResources(this.lblMarkerStyle, "lblMarkerStyle");
            this.lblMarkerStyle.Name = "lblMarkerStyle";
            // 
            // cmbColoringWidth
            // 
            this.cmbColoringWidth.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbColoringWidth.DrawPoint = true;
            this.cmbColoringWidth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbColoringWidth.FormattingEnabled = true;
            this.cmbColoringWidth.Items.AddRange(new object[] {
            resources.GetString("cmbColoringWidth.Items"),
            resources.GetString("cmbColoringWidth.Items1"),
            resources.GetString("cmbColoringWidth.Items2"),
            resources.GetString("cmbColoringWidth.Items3"),
            resources.GetString("cmbColoringWidth.Items4")});
            resources.ApplyResources(this.cmbColoringWidth, "cmbColoringWidth");
            this.cmbColoringWidth.Name = "cmbColoringWidth";
            this.cmbColoringWidth.SelectedWidth = 1;
            // 
            // lblColoringWidth
            // 
            resources.ApplyResources(this.lblColoringWidth, "lblColoringWidth");
            this.lblColoringWidth.Name = "lblColoringWidth";
            // 
            // btnColoringColor
            // 
            resources.ApplyResources(this.btnColoringColor, "btnColoringColor");
            this.btnColoringColor.Name = "btnColoringColor";
            this.btnColoringColor.UseVisualStyleBackColor = true;
            // 
            // txtColor
            // 
            this.txtColor.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.txtColor, "txtColor");
            this.txtColor.Name = "txtColor";
            this.txtColor.ReadOnly = true;
            this.txtColor.TabStop = false;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // linePropertiesControl
            // 
            this.linePropertiesControl.ContextMenuStrip = this.menuSeries;
            resources.ApplyResources(this.linePropertiesControl, "linePropertiesControl");
            this.linePropertiesControl.Name = "linePropertiesControl";
            this.linePropertiesControl.SelectedIndex = -1;
            this.linePropertiesControl.SelectedItemChanged += new System.EventHandler(this.linePropertiesControl_SelectedItemChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tbParamDefault);
            this.groupBox1.Controls.Add(this.cmbParamType);
            this.groupBox1.Controls.Add(this.tbParamHint);
            this.groupBox1.Controls.Add(this.lvParams);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tbParamDefault
            // 
            resources.ApplyResources(this.tbParamDefault, "tbParamDefault");
            this.tbParamDefault.Name = "tbParamDefault";
            // 
            // cmbParamType
            // 
            this.cmbParamType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbParamType.FormattingEnabled = true;
            this.cmbParamType.Items.AddRange(new object[] {
            resources.GetString("cmbParamType.Items"),
            resources.GetString("cmbParamType.Items1"),
            resources.GetString("cmbParamType.Items2"),
            resources.GetString("cmbParamType.Items3")});
            resources.ApplyResources(this.cmbParamType, "cmbParamType");
            this.cmbParamType.Name = "cmbParamType";
            // 
            // tbParamHint
            // 
            resources.ApplyResources(this.tbParamHint, "tbParamHint");
            this.tbParamHint.Name = "tbParamHint";
            // 
            // lvParams
            // 
            this.lvParams.AllowColumnReorder = true;
            this.lvParams.ContextMenuStrip = this.menuParameters;
            this.lvParams.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            resources.ApplyResources(this.lvParams, "lvParams");
            this.lvParams.FullRowSelect = true;
            this.lvParams.Name = "lvParams";
            this.lvParams.SelectedObject = null;
            this.lvParams.SortColumn = "Parameter";
            this.lvParams.SortReverse = false;
            this.lvParams.UseCompatibleStateImageBehavior = false;
            this.lvParams.View = System.Windows.Forms.View.Details;
            this.lvParams.VirtualMode = true;
            // 
            // gbFormula
            // 
            resources.ApplyResources(this.gbFormula, "gbFormula");
            this.gbFormula.Controls.Add(this.expressionControl);
            this.gbFormula.Name = "gbFormula";
            this.gbFormula.TabStop = false;
            // 
            // expressionControl
            // 
            this.expressionControl.AllowColoring = true;
            this.expressionControl.AllowDrop = true;
            this.expressionControl.Calculator = null;
            resources.ApplyResources(this.expressionControl, "expressionControl");
            this.expressionControl.Expression = null;
            this.expressionControl.ExpressionBackColor = System.Drawing.SystemColors.Window;
            this.expressionControl.ExpressionForeColor = System.Drawing.SystemColors.WindowText;
            this.expressionControl.Name = "expressionControl";
            this.expressionControl.ReadOnly = false;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cmbKind);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.tbFormula);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Controls.Add(this.cmbSourceScale);
            this.groupBox4.Controls.Add(label4);
            this.groupBox4.Controls.Add(this.cmbResultScale);
            this.groupBox4.Controls.Add(label3);
            this.groupBox4.Controls.Add(this.tbCategory);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.tbName);
            this.groupBox4.Controls.Add(this.label1);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // cmbKind
            // 
            this.cmbKind.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbKind.FormattingEnabled = true;
            this.cmbKind.Items.AddRange(new object[] {
            resources.GetString("cmbKind.Items"),
            resources.GetString("cmbKind.Items1"),
            resources.GetString("cmbKind.Items2")});
            resources.ApplyResources(this.cmbKind, "cmbKind");
            this.cmbKind.Name = "cmbKind";
            this.cmbKind.SelectedIndexChanged += new System.EventHandler(this.cmbKind_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tbFormula
            // 
            resources.ApplyResources(this.tbFormula, "tbFormula");
            this.tbFormula.Name = "tbFormula";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cmbSourceScale
            // 
            resources.ApplyResources(this.cmbSourceScale, "cmbSourceScale");
            this.cmbSourceScale.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cmbSourceScale.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cmbSourceScale.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbSourceScale.DropDownHeight = 150;
            this.cmbSourceScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSourceScale.FormattingEnabled = true;
            this.cmbSourceScale.IncludeStock = true;
            this.cmbSourceScale.Name = "cmbSourceScale";
            this.cmbSourceScale.SelectedValue = BRIRETO.Clients.Charts.Profiles.AreaScale.Price;
            // 
            // cmbResultScale
            // 
            resources.ApplyResources(this.cmbResultScale, "cmbResultScale");
            this.cmbResultScale.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.cmbResultScale.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.cmbResultScale.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbResultScale.DropDownHeight = 150;
            this.cmbResultScale.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbResultScale.FormattingEnabled = true;
            this.cmbResultScale.IncludeStock = false;
            this.cmbResultScale.Name = "cmbResultScale";
            this.cmbResultScale.SelectedValue = BRIRETO.Clients.Charts.Profiles.AreaScale.Price;
            // 
            // tbCategory
            // 
            resources.ApplyResources(this.tbCategory, "tbCategory");
            this.tbCategory.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.tbCategory.Name = "tbCategory";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbName
            // 
            resources.ApplyResources(this.tbName, "tbName");
            this.tbName.Name = "tbName";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.treeIndicators);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // treeIndicators
            // 
            this.treeIndicators.CoreOnly = true;
            resources.ApplyResources(this.treeIndicators, "treeIndicators");
            this.treeIndicators.Name = "treeIndicators";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.button3);
            this.panel2.Controls.Add(this.button2);
            this.panel2.Controls.Add(this.button1);
            this.panel2.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // RapidEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.panel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.Name = "RapidEditorForm";
            this.ShowIcon = false;
            this.menuParameters.ResumeLayout(false);
            this.menuSeries.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.gbResultSeries.ResumeLayout(false);
            this.pnlColoringResults.ResumeLayout(false);
            this.pnlColoringResults.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gbFormula.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private BRIRETO.WinForms.ActionList.ActionList actionList;
        private BRIRETO.WinForms.ActionList.ActionGroup groupParameters;
        private BRIRETO.WinForms.ActionList.Action actParamAdd;
        private BRIRETO.WinForms.ActionList.Action actParamRemove;
        private BRIRETO.WinForms.ActionList.ActionGroup groupSeries;
        private BRIRETO.WinForms.ActionList.Action actSeriesAdd;
        private BRIRETO.WinForms.ActionList.Action actSeriesRemove;
        private System.Windows.Forms.ContextMenuStrip menuParameters;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ContextMenuStrip menuSeries;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        private BRIRETO.WinForms.ActionList.Action actSeriesRename;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.Action actParamRename;
        private System.Windows.Forms.ToolStripMenuItem renameToolStripMenuItem;
        private BRIRETO.WinForms.ActionList.ActionGroup groupOperations;
        private BRIRETO.WinForms.ActionList.Action actSave;
        private BRIRETO.WinForms.ActionList.Action actCSharp;
        private BRIRETO.WinForms.ActionList.Action actCompile;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox tbFormula;
        private System.Windows.Forms.Label label5;
        private ScaleComboBox cmbSourceScale;
        private ScaleComboBox cmbResultScale;
        private System.Windows.Forms.TextBox tbCategory;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox5;
        private BRIRETO.Clients.Charts.Controls.IndicatorTreeView treeIndicators;
        private System.Windows.Forms.ComboBox cmbKind;
        private System.Windows.Forms.Label label6;
        private BRIRETO.Clients.Charts.Custom.Colors.CustomColorDialog colorDialog;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox gbResultSeries;
        private System.Windows.Forms.Panel pnlColoringResults;
        private BRIRETO.Clients.Charts.Utils.ComboBoxMarkerStyle cmbMarkerStyle;
        private System.Windows.Forms.Label lblMarkerStyle;
        private BRIRETO.Clients.Charts.Utils.ComboBoxWidth cmbColoringWidth;
        private System.Windows.Forms.Label lblColoringWidth;
        private System.Windows.Forms.Button btnColoringColor;
        private System.Windows.Forms.TextBox txtColor;
        private System.Windows.Forms.Label label7;
        private BRIRETO.Clients.Charts.Utils.ChartStyleEditor linePropertiesControl;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbParamDefault;
        private System.Windows.Forms.ComboBox cmbParamType;
        private System.Windows.Forms.TextBox tbParamHint;
        private ParameterExtListView lvParams;
        private System.Windows.Forms.GroupBox gbFormula;
        private BRIRETO.Clients.Charts.Expressions.ExpressionControl expressionControl;
    }
}
