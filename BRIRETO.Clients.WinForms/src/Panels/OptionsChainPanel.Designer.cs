namespace BRIRETO.Clients.WinForms.Panels
{
	partial class OptionsChainPanel
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsChainPanel));
			this.pnChainContainer = new System.Windows.Forms.Panel();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.lvChain = new BRIRETO.Clients.WinForms.Controls.OptionsChain.OptionsChainListView();
			this.pnOuterHeader = new System.Windows.Forms.Panel();
			this.pnHeader = new System.Windows.Forms.Panel();
			this.lbStub = new System.Windows.Forms.Label();
			this.lbPuts = new System.Windows.Forms.Label();
			this.lbCenter = new System.Windows.Forms.Label();
			this.lbCalls = new System.Windows.Forms.Label();
			this.lblLoading = new System.Windows.Forms.Label();
			this.pnCurrentPrice = new System.Windows.Forms.FlowLayoutPanel();
			this.lbSymbol = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.lbBid = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lbAsk = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lbLast = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.lbChg = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.lbVol = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.lbHigh = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.lbLow = new System.Windows.Forms.Label();
			this.fontDialog = new BRIRETO.WinForms.Dialogs.FontDialogEx();
			this.grpGeneral = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actAddToQuotes = new BRIRETO.WinForms.ActionList.Action();
			this.actColumnSetup = new BRIRETO.WinForms.ActionList.Action();
			this.actFont = new BRIRETO.WinForms.ActionList.Action();
			this.pnFilter = new System.Windows.Forms.Panel();
			this.btGreeks = new System.Windows.Forms.CheckBox();
			this.cbShowBy = new BRIRETO.Clients.WinForms.Controls.OptionsChain.OptionChainShowByCombo();
			this.label13 = new System.Windows.Forms.Label();
			this.cbExpiration = new BRIRETO.Clients.WinForms.Controls.OptionsChain.OptionChainExpirationCombo();
			this.cbType = new BRIRETO.Clients.WinForms.Controls.OptionsChain.OptionChainTypeCombo();
			this.cbRange = new BRIRETO.Clients.WinForms.Controls.OptionsChain.OptionChainRangeCombo();
			this.edNoOfStrikes = new System.Windows.Forms.NumericUpDown();
			this.edQty = new System.Windows.Forms.NumericUpDown();
			this.lblExpiration = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label14 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.contractLookup = new BRIRETO.Clients.WinForms.Controls.ContractLookup();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.grpCommon = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actColumnSync = new BRIRETO.WinForms.ActionList.Action();
			this.symbolContext = new BRIRETO.Clients.WinForms.Controls.SymbolContext(this.components);
			this.grpSides = new BRIRETO.WinForms.ActionList.ActionGroup();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.pnChainContainer.SuspendLayout();
			this.pnOuterHeader.SuspendLayout();
			this.pnHeader.SuspendLayout();
			this.pnCurrentPrice.SuspendLayout();
			this.pnFilter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.edNoOfStrikes)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edQty)).BeginInit();
			this.SuspendLayout();
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.grpGeneral);
			this.actionList.ActionGroups.Add(this.grpCommon);
			this.actionList.ActionGroups.Add(this.grpSides);
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.Images.SetKeyName(0, "Navigation 2 Down.png");
			this.imageList.Images.SetKeyName(1, "Navigation 2 Up.png");
			this.imageList.Images.SetKeyName(2, "Symbol Add.png");
			this.imageList.Images.SetKeyName(3, "Fit to Height.png");
			this.imageList.Images.SetKeyName(4, "Favorites.png");
			this.imageList.Images.SetKeyName(5, "Window Split Horizontal.png");
			this.imageList.Images.SetKeyName(6, "History.png");
			// 
			// pnChainContainer
			// 
			resources.ApplyResources(this.pnChainContainer, "pnChainContainer");
			this.pnChainContainer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnChainContainer.ContextMenuStrip = this.contextMenuStrip;
			this.pnChainContainer.Controls.Add(this.lvChain);
			this.pnChainContainer.Controls.Add(this.pnOuterHeader);
			this.pnChainContainer.Controls.Add(this.lblLoading);
			this.pnChainContainer.Name = "pnChainContainer";
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
			// 
			// lvChain
			// 
			this.lvChain.AllowColumnReorder = true;
			this.lvChain.CenterColumnColor = System.Drawing.Color.LightGray;
			this.lvChain.ContextMenuStrip = this.contextMenuStrip;
			this.lvChain.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
			resources.ApplyResources(this.lvChain, "lvChain");
			this.lvChain.FullRowSelect = true;
			this.lvChain.GroupRowColor = System.Drawing.Color.Khaki;
			this.lvChain.InMoneyColor = System.Drawing.Color.FromArgb(255, 255, 204);
			this.lvChain.Name = "lvChain";
			this.lvChain.OwnerDraw = true;
			this.lvChain.SelectedObject = null;
			this.lvChain.SortColumn = "ChainItem";
			this.lvChain.SortReverse = false;
			this.lvChain.SynchronizeColumnsOrder = true;
			this.lvChain.Underlying = null;
			this.lvChain.UseCompatibleStateImageBehavior = false;
			this.lvChain.View = System.Windows.Forms.View.Details;
			this.lvChain.VirtualMode = true;
			this.lvChain.SelectedOptionContractChanged += new BRIRETO.Clients.WinForms.Controls.OptionsChain.OptionsChainListView.ContractChangedHandler(this.SelectedOptionContractChanged);
			this.lvChain.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvChain_ColumnWidthChanged);
			this.lvChain.ColumnWidthChanging += new System.Windows.Forms.ColumnWidthChangingEventHandler(this.lvChain_ColumnWidthChanging);
			// 
			// pnOuterHeader
			// 
			this.pnOuterHeader.Controls.Add(this.pnHeader);
			resources.ApplyResources(this.pnOuterHeader, "pnOuterHeader");
			this.pnOuterHeader.Name = "pnOuterHeader";
			// 
			// pnHeader
			// 
			resources.ApplyResources(this.pnHeader, "pnHeader");
			this.pnHeader.Controls.Add(this.lbStub);
			this.pnHeader.Controls.Add(this.lbPuts);
			this.pnHeader.Controls.Add(this.lbCenter);
			this.pnHeader.Controls.Add(this.lbCalls);
			this.pnHeader.Name = "pnHeader";
			// 
			// lbStub
			// 
			this.lbStub.BackColor = System.Drawing.SystemColors.HotTrack;
			resources.ApplyResources(this.lbStub, "lbStub");
			this.lbStub.ForeColor = System.Drawing.Color.White;
			this.lbStub.Name = "lbStub";
			// 
			// lbPuts
			// 
			this.lbPuts.BackColor = System.Drawing.SystemColors.HotTrack;
			resources.ApplyResources(this.lbPuts, "lbPuts");
			this.lbPuts.ForeColor = System.Drawing.Color.White;
			this.lbPuts.Name = "lbPuts";
			// 
			// lbCenter
			// 
			this.lbCenter.AutoEllipsis = true;
			resources.ApplyResources(this.lbCenter, "lbCenter");
			this.lbCenter.Name = "lbCenter";
			// 
			// lbCalls
			// 
			this.lbCalls.BackColor = System.Drawing.SystemColors.HotTrack;
			resources.ApplyResources(this.lbCalls, "lbCalls");
			this.lbCalls.ForeColor = System.Drawing.Color.White;
			this.lbCalls.Name = "lbCalls";
			// 
			// lblLoading
			// 
			this.lblLoading.BackColor = System.Drawing.SystemColors.HotTrack;
			resources.ApplyResources(this.lblLoading, "lblLoading");
			this.lblLoading.ForeColor = System.Drawing.Color.White;
			this.lblLoading.Name = "lblLoading";
			this.lblLoading.Visible = false;
			// 
			// pnCurrentPrice
			// 
			this.pnCurrentPrice.BackColor = System.Drawing.SystemColors.Window;
			this.pnCurrentPrice.Controls.Add(this.lbSymbol);
			this.pnCurrentPrice.Controls.Add(this.label2);
			this.pnCurrentPrice.Controls.Add(this.lbBid);
			this.pnCurrentPrice.Controls.Add(this.label4);
			this.pnCurrentPrice.Controls.Add(this.lbAsk);
			this.pnCurrentPrice.Controls.Add(this.label1);
			this.pnCurrentPrice.Controls.Add(this.lbLast);
			this.pnCurrentPrice.Controls.Add(this.label5);
			this.pnCurrentPrice.Controls.Add(this.lbChg);
			this.pnCurrentPrice.Controls.Add(this.label7);
			this.pnCurrentPrice.Controls.Add(this.lbVol);
			this.pnCurrentPrice.Controls.Add(this.label9);
			this.pnCurrentPrice.Controls.Add(this.lbHigh);
			this.pnCurrentPrice.Controls.Add(this.label3);
			this.pnCurrentPrice.Controls.Add(this.lbLow);
			resources.ApplyResources(this.pnCurrentPrice, "pnCurrentPrice");
			this.pnCurrentPrice.Name = "pnCurrentPrice";
			// 
			// lbSymbol
			// 
			resources.ApplyResources(this.lbSymbol, "lbSymbol");
			this.lbSymbol.Name = "lbSymbol";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// lbBid
			// 
			resources.ApplyResources(this.lbBid, "lbBid");
			this.lbBid.Name = "lbBid";
			this.lbBid.Tag = "Bid";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// lbAsk
			// 
			resources.ApplyResources(this.lbAsk, "lbAsk");
			this.lbAsk.Name = "lbAsk";
			this.lbAsk.Tag = "Ask";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// lbLast
			// 
			resources.ApplyResources(this.lbLast, "lbLast");
			this.lbLast.Name = "lbLast";
			this.lbLast.Tag = "Last";
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// lbChg
			// 
			resources.ApplyResources(this.lbChg, "lbChg");
			this.lbChg.Name = "lbChg";
			this.lbChg.Tag = "Chg%";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// lbVol
			// 
			resources.ApplyResources(this.lbVol, "lbVol");
			this.lbVol.Name = "lbVol";
			this.lbVol.Tag = "TotalVol";
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// lbHigh
			// 
			resources.ApplyResources(this.lbHigh, "lbHigh");
			this.lbHigh.Name = "lbHigh";
			this.lbHigh.Tag = "High";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// lbLow
			// 
			resources.ApplyResources(this.lbLow, "lbLow");
			this.lbLow.Name = "lbLow";
			this.lbLow.Tag = "Low";
			// 
			// fontDialog
			// 
			this.fontDialog.Color = System.Drawing.SystemColors.ControlText;
			// 
			// grpGeneral
			// 
			this.grpGeneral.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
			this.actAddToQuotes});
			this.grpGeneral.Name = "grpGeneral";
			resources.ApplyResources(this.grpGeneral, "grpGeneral");
			// 
			// actAddToQuotes
			// 
			this.actAddToQuotes.Image = ((System.Drawing.Image)(resources.GetObject("actAddToQuotes.Image")));
			this.actAddToQuotes.IntroductionDate = new System.DateTime(2008, 5, 1, 9, 48, 27, 171);
			this.actAddToQuotes.Name = "actAddToQuotes";
			resources.ApplyResources(this.actAddToQuotes, "actAddToQuotes");
			this.actAddToQuotes.Click += new System.EventHandler(this.actAddToQuotes_Click);
			// 
			// actColumnSetup
			// 
			this.actColumnSetup.Image = ((System.Drawing.Image)(resources.GetObject("actColumnSetup.Image")));
			this.actColumnSetup.IntroductionDate = new System.DateTime(2009, 9, 2, 15, 55, 4, 281);
			this.actColumnSetup.Name = "actColumnSetup";
			resources.ApplyResources(this.actColumnSetup, "actColumnSetup");
			this.actColumnSetup.Click += new System.EventHandler(this.actColumnSetup_Click);
			// 
			// actFont
			// 
			this.actFont.Image = ((System.Drawing.Image)(resources.GetObject("actFont.Image")));
			this.actFont.IntroductionDate = new System.DateTime(2008, 4, 24, 21, 12, 20, 227);
			this.actFont.Name = "actFont";
			resources.ApplyResources(this.actFont, "actFont");
			this.actFont.Click += new System.EventHandler(this.actFont_Click);
			// 
			// pnFilter
			// 
			this.pnFilter.BackColor = System.Drawing.SystemColors.Control;
			this.pnFilter.Controls.Add(this.btGreeks);
			this.pnFilter.Controls.Add(this.cbShowBy);
			this.pnFilter.Controls.Add(this.label13);
			this.pnFilter.Controls.Add(this.cbExpiration);
			this.pnFilter.Controls.Add(this.cbType);
			this.pnFilter.Controls.Add(this.cbRange);
			this.pnFilter.Controls.Add(this.edNoOfStrikes);
			this.pnFilter.Controls.Add(this.edQty);
			this.pnFilter.Controls.Add(this.lblExpiration);
			this.pnFilter.Controls.Add(this.label11);
			this.pnFilter.Controls.Add(this.label14);
			this.pnFilter.Controls.Add(this.label10);
			this.pnFilter.Controls.Add(this.label8);
			this.pnFilter.Controls.Add(this.label6);
			this.pnFilter.Controls.Add(this.contractLookup);
			resources.ApplyResources(this.pnFilter, "pnFilter");
			this.pnFilter.Name = "pnFilter";
			// 
			// btGreeks
			// 
			resources.ApplyResources(this.btGreeks, "btGreeks");
			this.btGreeks.Name = "btGreeks";
			this.btGreeks.UseVisualStyleBackColor = true;
			this.btGreeks.CheckedChanged += new System.EventHandler(this.btGreeks_CheckedChanged);
			// 
			// cbShowBy
			// 
			this.cbShowBy.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.cbShowBy.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.cbShowBy.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbShowBy.DropDownHeight = 150;
			this.cbShowBy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbShowBy.FormattingEnabled = true;
			resources.ApplyResources(this.cbShowBy, "cbShowBy");
			this.cbShowBy.Name = "cbShowBy";
			this.cbShowBy.SelectedValue = null;
			this.cbShowBy.SelectedIndexChanged += new System.EventHandler(this.cbShowBy_SelectedIndexChanged);
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// cbExpiration
			// 
			this.cbExpiration.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.cbExpiration.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.cbExpiration.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbExpiration.DropDownHeight = 150;
			this.cbExpiration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbExpiration.FormattingEnabled = true;
			resources.ApplyResources(this.cbExpiration, "cbExpiration");
			this.cbExpiration.Name = "cbExpiration";
			this.cbExpiration.SelectedIndexChanged += new System.EventHandler(this.cbExpiration_SelectedIndexChanged);
			// 
			// cbType
			// 
			this.cbType.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.cbType.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.cbType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbType.DropDownHeight = 150;
			this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbType.FormattingEnabled = true;
			this.cbType.InitialValue = BRIRETO.Clients.WinForms.Controls.OptionsChain.OptionChainType.CallsPuts;
			resources.ApplyResources(this.cbType, "cbType");
			this.cbType.Name = "cbType";
			this.cbType.SelectedValue = BRIRETO.Clients.WinForms.Controls.OptionsChain.OptionChainType.Calls;
			this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbType_SelectedIndexChanged);
			// 
			// cbRange
			// 
			this.cbRange.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.cbRange.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.cbRange.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cbRange.DropDownHeight = 150;
			this.cbRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRange.FormattingEnabled = true;
			resources.ApplyResources(this.cbRange, "cbRange");
			this.cbRange.Name = "cbRange";
			this.cbRange.SelectedValue = BRIRETO.Clients.WinForms.Controls.OptionsChain.OptionChainRange.InMoney;
			this.cbRange.SelectedIndexChanged += new System.EventHandler(this.cbExpiration_SelectedIndexChanged);
			// 
			// edNoOfStrikes
			// 
			resources.ApplyResources(this.edNoOfStrikes, "edNoOfStrikes");
			this.edNoOfStrikes.Maximum = new decimal(new int[] {
			350,
			0,
			0,
			0});
			this.edNoOfStrikes.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.edNoOfStrikes.Name = "edNoOfStrikes";
			this.edNoOfStrikes.Value = new decimal(new int[] {
			3,
			0,
			0,
			0});
			this.edNoOfStrikes.ValueChanged += new System.EventHandler(this.edNoOfStrikes_ValueChanged);
			// 
			// edQty
			// 
			resources.ApplyResources(this.edQty, "edQty");
			this.edQty.Maximum = new decimal(new int[] {
			1000000,
			0,
			0,
			0});
			this.edQty.Name = "edQty";
			// 
			// lblExpiration
			// 
			resources.ApplyResources(this.lblExpiration, "lblExpiration");
			this.lblExpiration.Name = "lblExpiration";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// label14
			// 
			resources.ApplyResources(this.label14, "label14");
			this.label14.Name = "label14";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// contractLookup
			// 
			this.contractLookup.BackColor = System.Drawing.Color.Transparent;
			resources.ApplyResources(this.contractLookup, "contractLookup");
			this.contractLookup.Name = "contractLookup";
			this.contractLookup.ShowOptionChainButton = false;
			this.contractLookup.ToolTip = "";
			this.contractLookup.SelectedValueChanged += new System.EventHandler(this.SelectedContractChanged);
			// 
			// timer
			// 
			this.timer.Interval = 1000;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// grpCommon
			// 
			this.grpCommon.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
			this.actFont,
			this.actColumnSetup,
			this.actColumnSync});
			this.grpCommon.Name = "grpCommon";
			resources.ApplyResources(this.grpCommon, "grpCommon");
			// 
			// actColumnSync
			// 
			this.actColumnSync.Checked = true;
			this.actColumnSync.Image = ((System.Drawing.Image)(resources.GetObject("actColumnSync.Image")));
			this.actColumnSync.IntroductionDate = new System.DateTime(2013, 3, 13, 12, 55, 0, 0);
			this.actColumnSync.Name = "actColumnSync";
			resources.ApplyResources(this.actColumnSync, "actColumnSync");
			this.actColumnSync.Click += new System.EventHandler(this.actColumnSync_Click);
			// 
			// symbolContext
			// 
			this.symbolContext.PopulateOrder += new BRIRETO.Clients.WinForms.Controls.PopulateOrderEventHandler(this.symbolContext_PopulateOrder);
			// 
			// grpSides
			// 
			this.grpSides.Name = "grpSides";
			resources.ApplyResources(this.grpSides, "grpSides");
			// 
			// OptionsChainPanel
			// 
			resources.ApplyResources(this, "$this");
			this.ContextMenuStrip = this.contextMenuStrip;
			this.Controls.Add(this.pnChainContainer);
			this.Controls.Add(this.pnCurrentPrice);
			this.Controls.Add(this.pnFilter);
			this.Name = "OptionsChainPanel";
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.pnChainContainer.ResumeLayout(false);
			this.pnOuterHeader.ResumeLayout(false);
			this.pnHeader.ResumeLayout(false);
			this.pnCurrentPrice.ResumeLayout(false);
			this.pnCurrentPrice.PerformLayout();
			this.pnFilter.ResumeLayout(false);
			this.pnFilter.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.edNoOfStrikes)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edQty)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel pnChainContainer;
		private BRIRETO.WinForms.Dialogs.FontDialogEx fontDialog;
		private BRIRETO.WinForms.ActionList.ActionGroup grpGeneral;
		private BRIRETO.WinForms.ActionList.Action actFont;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private BRIRETO.WinForms.ActionList.Action actAddToQuotes;
		private BRIRETO.Clients.WinForms.Controls.ContractLookup contractLookup;
		private System.Windows.Forms.FlowLayoutPanel pnCurrentPrice;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label lbBid;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lbAsk;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label lbLast;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label lbChg;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label lbVol;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label lbHigh;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label lbLow;
		private BRIRETO.Clients.WinForms.Controls.OptionsChain.OptionsChainListView lvChain;
		private System.Windows.Forms.Panel pnFilter;
		private System.Windows.Forms.Label lbSymbol;
		private System.Windows.Forms.Label lblExpiration;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label6;
		private BRIRETO.Clients.WinForms.Controls.OptionsChain.OptionChainShowByCombo cbShowBy;
		private System.Windows.Forms.Label label13;
		private BRIRETO.Clients.WinForms.Controls.OptionsChain.OptionChainExpirationCombo cbExpiration;
		private BRIRETO.Clients.WinForms.Controls.OptionsChain.OptionChainTypeCombo cbType;
		private BRIRETO.Clients.WinForms.Controls.OptionsChain.OptionChainRangeCombo cbRange;
		private System.Windows.Forms.NumericUpDown edQty;
		private System.Windows.Forms.CheckBox btGreeks;
		private System.Windows.Forms.Timer timer;
		private BRIRETO.Clients.WinForms.Controls.SymbolContext symbolContext;
		private BRIRETO.WinForms.ActionList.ActionGroup grpCommon;
		private BRIRETO.WinForms.ActionList.Action actColumnSetup;
		private System.Windows.Forms.Panel pnOuterHeader;
		private System.Windows.Forms.Panel pnHeader;
		private System.Windows.Forms.Label lbStub;
		private System.Windows.Forms.Label lbPuts;
		private System.Windows.Forms.Label lbCenter;
		private System.Windows.Forms.Label lbCalls;
		private BRIRETO.WinForms.ActionList.ActionGroup grpSides;
		private System.Windows.Forms.NumericUpDown edNoOfStrikes;
		private System.Windows.Forms.Label label14;
		private BRIRETO.WinForms.ActionList.Action actColumnSync;
		private System.Windows.Forms.Label lblLoading;
	}
}
