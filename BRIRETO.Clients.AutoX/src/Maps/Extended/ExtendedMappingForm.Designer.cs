namespace BRIRETO.Clients.AutoX.Maps.Extended {
	partial class ExtendedMappingForm {
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtendedMappingForm));
			this.nudPriceMultiplier = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.cmbAccount = new BRIRETO.Clients.WinForms.Controls.Selectors.AccountOrBlockCombo();
			this.nudQtyMultiplier = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.rbWorkspaceAny = new System.Windows.Forms.RadioButton();
			this.rbWorkspace = new System.Windows.Forms.RadioButton();
			this.tbWorkspace = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.rbTSSymbolAny = new System.Windows.Forms.RadioButton();
			this.rbTSSymbol = new System.Windows.Forms.RadioButton();
			this.tbTSSymbol = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.panel3 = new System.Windows.Forms.Panel();
			this.rbIntervalAny = new System.Windows.Forms.RadioButton();
			this.rbInterval = new System.Windows.Forms.RadioButton();
			this.tbInterval = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.ofdWorkspace = new System.Windows.Forms.OpenFileDialog();
			this.pnlTORLAFENSymbol = new System.Windows.Forms.Panel();
			this.rbContract = new System.Windows.Forms.RadioButton();
			this.cmbContract = new BRIRETO.Clients.WinForms.Controls.ContractLookup();
			this.rbBaseContract = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.cmbBaseContract = new BRIRETO.Clients.WinForms.Dialogs.SymbolLookup.BaseSymbolLookupControl();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnEditDefaultOTM = new System.Windows.Forms.Button();
			this.btnMappings = new System.Windows.Forms.Button();
			this.cmbOTMMapping = new System.Windows.Forms.ComboBox();
			this.cmbOTMSignal = new System.Windows.Forms.ComboBox();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnAdd = new System.Windows.Forms.Button();
			this.lvOrderTypeMapping = new OrderTapMappingListView();
			this.cmbDefaultOrderTypeMapping = new System.Windows.Forms.ComboBox();
			this.label8 = new System.Windows.Forms.Label();
			this.actionList = new BRIRETO.WinForms.ActionList.ActionList(this.components);
			this.groupOrderTypeMapping = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actAdd = new BRIRETO.WinForms.ActionList.Action();
			this.actRemove = new BRIRETO.WinForms.ActionList.Action();
			this.actClear = new BRIRETO.WinForms.ActionList.Action();
			this.actManageMappings = new BRIRETO.WinForms.ActionList.Action();
			this.actEditDefaultOTM = new BRIRETO.WinForms.ActionList.Action();
			this.chkDuplicates = new System.Windows.Forms.CheckBox();
			this.gbCheckDuplicates = new System.Windows.Forms.GroupBox();
			this.label9 = new System.Windows.Forms.Label();
			this.rbNaturalHours = new System.Windows.Forms.RadioButton();
			this.rbSessionHours = new System.Windows.Forms.RadioButton();
			((System.ComponentModel.ISupportInitialize)(this.nudPriceMultiplier)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudQtyMultiplier)).BeginInit();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.pnlTORLAFENSymbol.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.gbCheckDuplicates.SuspendLayout();
			this.SuspendLayout();
			// 
			// nudPriceMultiplier
			// 
			this.nudPriceMultiplier.DecimalPlaces = 3;
			resources.ApplyResources(this.nudPriceMultiplier, "nudPriceMultiplier");
			this.nudPriceMultiplier.Maximum = new decimal(new int[] {
			1000000,
			0,
			0,
			0});
			this.nudPriceMultiplier.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			393216});
			this.nudPriceMultiplier.Name = "nudPriceMultiplier";
			this.nudPriceMultiplier.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// cmbAccount
			// 
			this.cmbAccount.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.cmbAccount.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.cmbAccount.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbAccount.DropDownHeight = 150;
			this.cmbAccount.FormattingEnabled = true;
			resources.ApplyResources(this.cmbAccount, "cmbAccount");
			this.cmbAccount.Name = "cmbAccount";
			this.cmbAccount.SelectedValue = null;
			// 
			// nudQtyMultiplier
			// 
			this.nudQtyMultiplier.DecimalPlaces = 6;
			resources.ApplyResources(this.nudQtyMultiplier, "nudQtyMultiplier");
			this.nudQtyMultiplier.Maximum = new decimal(new int[] {
			10000,
			0,
			0,
			0});
			this.nudQtyMultiplier.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			589824});
			this.nudQtyMultiplier.Name = "nudQtyMultiplier";
			this.nudQtyMultiplier.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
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
			// panel1
			// 
			this.panel1.Controls.Add(this.btnBrowse);
			this.panel1.Controls.Add(this.rbWorkspaceAny);
			this.panel1.Controls.Add(this.rbWorkspace);
			this.panel1.Controls.Add(this.tbWorkspace);
			this.panel1.Controls.Add(this.label4);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// btnBrowse
			// 
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.UseVisualStyleBackColor = true;
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// rbWorkspaceAny
			// 
			resources.ApplyResources(this.rbWorkspaceAny, "rbWorkspaceAny");
			this.rbWorkspaceAny.Name = "rbWorkspaceAny";
			this.rbWorkspaceAny.TabStop = true;
			this.rbWorkspaceAny.UseVisualStyleBackColor = true;
			this.rbWorkspaceAny.CheckedChanged += new System.EventHandler(this.rbWorkspace_CheckedChanged);
			// 
			// rbWorkspace
			// 
			resources.ApplyResources(this.rbWorkspace, "rbWorkspace");
			this.rbWorkspace.Name = "rbWorkspace";
			this.rbWorkspace.TabStop = true;
			this.rbWorkspace.UseVisualStyleBackColor = true;
			this.rbWorkspace.CheckedChanged += new System.EventHandler(this.rbWorkspace_CheckedChanged);
			// 
			// tbWorkspace
			// 
			resources.ApplyResources(this.tbWorkspace, "tbWorkspace");
			this.tbWorkspace.Name = "tbWorkspace";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.rbTSSymbolAny);
			this.panel2.Controls.Add(this.rbTSSymbol);
			this.panel2.Controls.Add(this.tbTSSymbol);
			this.panel2.Controls.Add(this.label5);
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// rbTSSymbolAny
			// 
			resources.ApplyResources(this.rbTSSymbolAny, "rbTSSymbolAny");
			this.rbTSSymbolAny.Name = "rbTSSymbolAny";
			this.rbTSSymbolAny.TabStop = true;
			this.rbTSSymbolAny.UseVisualStyleBackColor = true;
			this.rbTSSymbolAny.CheckedChanged += new System.EventHandler(this.rbTSSymbol_CheckedChanged);
			// 
			// rbTSSymbol
			// 
			resources.ApplyResources(this.rbTSSymbol, "rbTSSymbol");
			this.rbTSSymbol.Name = "rbTSSymbol";
			this.rbTSSymbol.TabStop = true;
			this.rbTSSymbol.UseVisualStyleBackColor = true;
			this.rbTSSymbol.CheckedChanged += new System.EventHandler(this.rbTSSymbol_CheckedChanged);
			// 
			// tbTSSymbol
			// 
			this.tbTSSymbol.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.tbTSSymbol, "tbTSSymbol");
			this.tbTSSymbol.Name = "tbTSSymbol";
			this.tbTSSymbol.TextChanged += new System.EventHandler(this.tbTSSymbol_TextChanged);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.rbIntervalAny);
			this.panel3.Controls.Add(this.rbInterval);
			this.panel3.Controls.Add(this.tbInterval);
			this.panel3.Controls.Add(this.label2);
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Name = "panel3";
			// 
			// rbIntervalAny
			// 
			resources.ApplyResources(this.rbIntervalAny, "rbIntervalAny");
			this.rbIntervalAny.Name = "rbIntervalAny";
			this.rbIntervalAny.TabStop = true;
			this.rbIntervalAny.UseVisualStyleBackColor = true;
			this.rbIntervalAny.CheckedChanged += new System.EventHandler(this.rbInterval_CheckedChanged);
			// 
			// rbInterval
			// 
			resources.ApplyResources(this.rbInterval, "rbInterval");
			this.rbInterval.Name = "rbInterval";
			this.rbInterval.TabStop = true;
			this.rbInterval.UseVisualStyleBackColor = true;
			this.rbInterval.CheckedChanged += new System.EventHandler(this.rbInterval_CheckedChanged);
			// 
			// tbInterval
			// 
			resources.ApplyResources(this.tbInterval, "tbInterval");
			this.tbInterval.Name = "tbInterval";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// ofdWorkspace
			// 
			this.ofdWorkspace.AddExtension = false;
			this.ofdWorkspace.CheckFileExists = false;
			this.ofdWorkspace.CheckPathExists = false;
			this.ofdWorkspace.DefaultExt = "tsw";
			resources.ApplyResources(this.ofdWorkspace, "ofdWorkspace");
			// 
			// pnlTORLAFENSymbol
			// 
			this.pnlTORLAFENSymbol.Controls.Add(this.rbContract);
			this.pnlTORLAFENSymbol.Controls.Add(this.cmbContract);
			this.pnlTORLAFENSymbol.Controls.Add(this.rbBaseContract);
			this.pnlTORLAFENSymbol.Controls.Add(this.label1);
			this.pnlTORLAFENSymbol.Controls.Add(this.cmbBaseContract);
			resources.ApplyResources(this.pnlTORLAFENSymbol, "pnlTORLAFENSymbol");
			this.pnlTORLAFENSymbol.Name = "pnlTORLAFENSymbol";
			// 
			// rbContract
			// 
			resources.ApplyResources(this.rbContract, "rbContract");
			this.rbContract.Name = "rbContract";
			this.rbContract.TabStop = true;
			this.rbContract.UseVisualStyleBackColor = true;
			this.rbContract.CheckedChanged += new System.EventHandler(this.rbBaseContract_CheckedChanged);
			// 
			// cmbContract
			// 
			this.cmbContract.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.cmbContract, "cmbContract");
			this.cmbContract.Name = "cmbContract";
			// 
			// rbBaseContract
			// 
			resources.ApplyResources(this.rbBaseContract, "rbBaseContract");
			this.rbBaseContract.Name = "rbBaseContract";
			this.rbBaseContract.TabStop = true;
			this.rbBaseContract.UseVisualStyleBackColor = true;
			this.rbBaseContract.CheckedChanged += new System.EventHandler(this.rbBaseContract_CheckedChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// cmbBaseContract
			// 
			resources.ApplyResources(this.cmbBaseContract, "cmbBaseContract");
			this.cmbBaseContract.Name = "cmbBaseContract";
			this.cmbBaseContract.PopulateOnLostFocus = true;
			this.cmbBaseContract.SelectedObject = null;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnEditDefaultOTM);
			this.groupBox1.Controls.Add(this.btnMappings);
			this.groupBox1.Controls.Add(this.cmbOTMMapping);
			this.groupBox1.Controls.Add(this.cmbOTMSignal);
			this.groupBox1.Controls.Add(this.btnClear);
			this.groupBox1.Controls.Add(this.btnRemove);
			this.groupBox1.Controls.Add(this.btnAdd);
			this.groupBox1.Controls.Add(this.lvOrderTypeMapping);
			this.groupBox1.Controls.Add(this.cmbDefaultOrderTypeMapping);
			this.groupBox1.Controls.Add(this.label8);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// btnEditDefaultOTM
			// 
			this.actionList.SetAction(this.btnEditDefaultOTM, "actEditDefaultOTM");
			resources.ApplyResources(this.btnEditDefaultOTM, "btnEditDefaultOTM");
			this.btnEditDefaultOTM.Name = "btnEditDefaultOTM";
			this.btnEditDefaultOTM.UseVisualStyleBackColor = true;
			// 
			// btnMappings
			// 
			this.actionList.SetAction(this.btnMappings, "actManageMappings");
			resources.ApplyResources(this.btnMappings, "btnMappings");
			this.btnMappings.Name = "btnMappings";
			this.btnMappings.UseVisualStyleBackColor = true;
			// 
			// cmbOTMMapping
			// 
			this.cmbOTMMapping.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbOTMMapping.FormattingEnabled = true;
			resources.ApplyResources(this.cmbOTMMapping, "cmbOTMMapping");
			this.cmbOTMMapping.Name = "cmbOTMMapping";
			this.cmbOTMMapping.SelectedIndexChanged += new System.EventHandler(this.cmbOTMMapping_SelectedIndexChanged);
			this.cmbOTMMapping.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cmbOTMSignal_KeyUp);
			// 
			// cmbOTMSignal
			// 
			this.cmbOTMSignal.FormattingEnabled = true;
			resources.ApplyResources(this.cmbOTMSignal, "cmbOTMSignal");
			this.cmbOTMSignal.Name = "cmbOTMSignal";
			this.cmbOTMSignal.KeyUp += new System.Windows.Forms.KeyEventHandler(this.cmbOTMSignal_KeyUp);
			// 
			// btnClear
			// 
			this.actionList.SetAction(this.btnClear, "actClear");
			resources.ApplyResources(this.btnClear, "btnClear");
			this.btnClear.Name = "btnClear";
			this.btnClear.UseVisualStyleBackColor = true;
			// 
			// btnRemove
			// 
			this.actionList.SetAction(this.btnRemove, "actRemove");
			resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.UseVisualStyleBackColor = true;
			// 
			// btnAdd
			// 
			this.actionList.SetAction(this.btnAdd, "actAdd");
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.UseVisualStyleBackColor = true;
			// 
			// lvOrderTypeMapping
			// 
			this.lvOrderTypeMapping.AllowColumnReorder = true;
			this.lvOrderTypeMapping.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
			this.lvOrderTypeMapping.FullRowSelect = true;
			resources.ApplyResources(this.lvOrderTypeMapping, "lvOrderTypeMapping");
			this.lvOrderTypeMapping.Name = "lvOrderTypeMapping";
			this.lvOrderTypeMapping.SelectedObject = null;
			this.lvOrderTypeMapping.SortColumn = "SignalOrderMapping";
			this.lvOrderTypeMapping.SortReverse = false;
			this.lvOrderTypeMapping.UseCompatibleStateImageBehavior = false;
			this.lvOrderTypeMapping.View = System.Windows.Forms.View.Details;
			this.lvOrderTypeMapping.VirtualMode = true;
			this.lvOrderTypeMapping.EditorShown += new BRIRETO.WinForms.ExtListView.EditableListView<ExtendedMapLine.SignalOrderMapping, SignalOrderMappingExtList>.OnShowEditorEvent(this.lvOrderTypeMapping_OnShowEditor);
			this.lvOrderTypeMapping.EditorHidden += new BRIRETO.WinForms.ExtListView.EditableListView<ExtendedMapLine.SignalOrderMapping, SignalOrderMappingExtList>.OnHideEditorEvent(this.lvOrderTypeMapping_OnHideEditor);
			// 
			// cmbDefaultOrderTypeMapping
			// 
			this.cmbDefaultOrderTypeMapping.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDefaultOrderTypeMapping.FormattingEnabled = true;
			resources.ApplyResources(this.cmbDefaultOrderTypeMapping, "cmbDefaultOrderTypeMapping");
			this.cmbDefaultOrderTypeMapping.Name = "cmbDefaultOrderTypeMapping";
			this.cmbDefaultOrderTypeMapping.SelectedIndexChanged += new System.EventHandler(this.cmbDefaultOrderTypeMapping_SelectedIndexChanged);
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.groupOrderTypeMapping);
			this.actionList.DesignAtRuntime = false;
			this.actionList.Images = null;
			this.actionList.UpdateEnabled = true;
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// groupOrderTypeMapping
			// 
			this.groupOrderTypeMapping.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
			this.actAdd,
			this.actRemove,
			this.actClear,
			this.actManageMappings,
			this.actEditDefaultOTM});
			this.groupOrderTypeMapping.Name = "groupOrderTypeMapping";
			resources.ApplyResources(this.groupOrderTypeMapping, "groupOrderTypeMapping");
			// 
			// actAdd
			// 
			this.actAdd.IntroductionDate = new System.DateTime(2008, 2, 15, 15, 48, 20, 0);
			this.actAdd.Name = "actAdd";
			resources.ApplyResources(this.actAdd, "actAdd");
			this.actAdd.Click += new System.EventHandler(this.actAdd_Click);
			// 
			// actRemove
			// 
			this.actRemove.IntroductionDate = new System.DateTime(2008, 2, 15, 15, 48, 30, 640);
			this.actRemove.Name = "actRemove";
			resources.ApplyResources(this.actRemove, "actRemove");
			this.actRemove.Click += new System.EventHandler(this.actRemove_Click);
			// 
			// actClear
			// 
			this.actClear.IntroductionDate = new System.DateTime(2008, 2, 15, 15, 48, 41, 187);
			this.actClear.Name = "actClear";
			resources.ApplyResources(this.actClear, "actClear");
			this.actClear.Click += new System.EventHandler(this.actClear_Click);
			// 
			// actManageMappings
			// 
			this.actManageMappings.IntroductionDate = new System.DateTime(2008, 2, 20, 12, 41, 56, 468);
			this.actManageMappings.Name = "actManageMappings";
			resources.ApplyResources(this.actManageMappings, "actManageMappings");
			this.actManageMappings.Click += new System.EventHandler(this.actManageMappings_Click);
			// 
			// actEditDefaultOTM
			// 
			this.actEditDefaultOTM.IntroductionDate = new System.DateTime(2008, 2, 20, 13, 16, 22, 984);
			this.actEditDefaultOTM.Name = "actEditDefaultOTM";
			resources.ApplyResources(this.actEditDefaultOTM, "actEditDefaultOTM");
			this.actEditDefaultOTM.Click += new System.EventHandler(this.actEditDefaultOTM_Click);
			// 
			// chkDuplicates
			// 
			resources.ApplyResources(this.chkDuplicates, "chkDuplicates");
			this.chkDuplicates.Name = "chkDuplicates";
			this.chkDuplicates.UseVisualStyleBackColor = true;
			this.chkDuplicates.CheckedChanged += new System.EventHandler(this.chkDuplicates_CheckedChanged);
			// 
			// gbCheckDuplicates
			// 
			this.gbCheckDuplicates.Controls.Add(this.label9);
			this.gbCheckDuplicates.Controls.Add(this.rbNaturalHours);
			this.gbCheckDuplicates.Controls.Add(this.rbSessionHours);
			this.gbCheckDuplicates.Controls.Add(this.chkDuplicates);
			resources.ApplyResources(this.gbCheckDuplicates, "gbCheckDuplicates");
			this.gbCheckDuplicates.Name = "gbCheckDuplicates";
			this.gbCheckDuplicates.TabStop = false;
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// rbNaturalHours
			// 
			resources.ApplyResources(this.rbNaturalHours, "rbNaturalHours");
			this.rbNaturalHours.Name = "rbNaturalHours";
			this.rbNaturalHours.TabStop = true;
			this.rbNaturalHours.UseVisualStyleBackColor = true;
			// 
			// rbSessionHours
			// 
			resources.ApplyResources(this.rbSessionHours, "rbSessionHours");
			this.rbSessionHours.Name = "rbSessionHours";
			this.rbSessionHours.TabStop = true;
			this.rbSessionHours.UseVisualStyleBackColor = true;
			// 
			// ExtendedMappingForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.gbCheckDuplicates);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.pnlTORLAFENSymbol);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.nudQtyMultiplier);
			this.Controls.Add(this.label7);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.cmbAccount);
			this.Controls.Add(this.nudPriceMultiplier);
			this.Controls.Add(this.label3);
			this.Name = "ExtendedMappingForm";
			((System.ComponentModel.ISupportInitialize)(this.nudPriceMultiplier)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudQtyMultiplier)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel2.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.pnlTORLAFENSymbol.ResumeLayout(false);
			this.pnlTORLAFENSymbol.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.gbCheckDuplicates.ResumeLayout(false);
			this.gbCheckDuplicates.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.NumericUpDown nudPriceMultiplier;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label6;
		private BRIRETO.Clients.WinForms.Controls.Selectors.AccountOrBlockCombo cmbAccount;
		private System.Windows.Forms.NumericUpDown nudQtyMultiplier;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.RadioButton rbWorkspaceAny;
		private System.Windows.Forms.RadioButton rbWorkspace;
		private System.Windows.Forms.TextBox tbWorkspace;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.RadioButton rbTSSymbolAny;
		private System.Windows.Forms.RadioButton rbTSSymbol;
		private System.Windows.Forms.TextBox tbTSSymbol;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.RadioButton rbIntervalAny;
		private System.Windows.Forms.RadioButton rbInterval;
		private System.Windows.Forms.TextBox tbInterval;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.OpenFileDialog ofdWorkspace;
		private System.Windows.Forms.Panel pnlTORLAFENSymbol;
		private System.Windows.Forms.RadioButton rbContract;
		private BRIRETO.Clients.WinForms.Controls.ContractLookup cmbContract;
		private System.Windows.Forms.RadioButton rbBaseContract;
		private System.Windows.Forms.Label label1;
		private BRIRETO.Clients.WinForms.Dialogs.SymbolLookup.BaseSymbolLookupControl cmbBaseContract;
		private System.Windows.Forms.GroupBox groupBox1;
		private OrderTapMappingListView lvOrderTypeMapping;
		private System.Windows.Forms.ComboBox cmbDefaultOrderTypeMapping;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnAdd;
		private BRIRETO.WinForms.ActionList.ActionList actionList;
		private BRIRETO.WinForms.ActionList.ActionGroup groupOrderTypeMapping;
		private BRIRETO.WinForms.ActionList.Action actAdd;
		private BRIRETO.WinForms.ActionList.Action actRemove;
		private BRIRETO.WinForms.ActionList.Action actClear;
		private System.Windows.Forms.ComboBox cmbOTMMapping;
		private System.Windows.Forms.ComboBox cmbOTMSignal;
		private System.Windows.Forms.Button btnMappings;
		private BRIRETO.WinForms.ActionList.Action actManageMappings;
		private System.Windows.Forms.Button btnEditDefaultOTM;
		private BRIRETO.WinForms.ActionList.Action actEditDefaultOTM;
		private System.Windows.Forms.CheckBox chkDuplicates;
		private System.Windows.Forms.GroupBox gbCheckDuplicates;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.RadioButton rbNaturalHours;
		private System.Windows.Forms.RadioButton rbSessionHours;
	}
}
