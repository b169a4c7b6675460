namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
   partial class AllocationInstructionsDialog
   {
      private System.ComponentModel.IContainer components;

      protected override void Dispose(bool disposing)
      {
         if (disposing)
         {
            Client.PostAllocation.PostAllocationReceived -= TalriTia_OnPostAllocationReceived;
            if (components != null)
               components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         FillView fillView1 = new FillView();
         InstructionView instructionView1 = new InstructionView();
         this.btAdd = new System.Windows.Forms.Button();
         this.btRemove = new System.Windows.Forms.Button();
         this.btCommit = new System.Windows.Forms.Button();
         this.btClose = new System.Windows.Forms.Button();
         this.lbClearing = new System.Windows.Forms.Label();
         this.lbFills = new System.Windows.Forms.Label();
         this.lbOrder = new System.Windows.Forms.Label();
         this.groupOrder = new System.Windows.Forms.GroupBox();
         this.chbAPS = new System.Windows.Forms.CheckBox();
         this.lbAllocStatus = new System.Windows.Forms.Label();
         this.lbOrderStatus = new System.Windows.Forms.Label();
         this.lvFills = new FillListView();
         this.groupBox2 = new System.Windows.Forms.GroupBox();
         this.sbtnLoadDefault = new BRIRETO.WinForms.Controls.SplitButton();
         this.contextMenuStripAuto = new System.Windows.Forms.ContextMenuStrip(this.components);
         this.autoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.auto2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.lowAcctLowPriceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.lowAcctLowPriceToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
         this.btSplit = new System.Windows.Forms.Button();
         this.btnReset = new System.Windows.Forms.Button();
         this.lvAllocations = new InstructionListView();
         this.btDeleteTemplate = new System.Windows.Forms.Button();
         this.btSaveTemplate = new System.Windows.Forms.Button();
         this.label3 = new System.Windows.Forms.Label();
         this.cbTemplate = new System.Windows.Forms.ComboBox();
         this.splitContainer1 = new System.Windows.Forms.SplitContainer();
         this.groupOrder.SuspendLayout();
         this.groupBox2.SuspendLayout();
         this.contextMenuStripAuto.SuspendLayout();
         this.splitContainer1.Panel1.SuspendLayout();
         this.splitContainer1.Panel2.SuspendLayout();
         this.splitContainer1.SuspendLayout();
         this.SuspendLayout();
         // 
         // btAdd
         // 
         this.btAdd.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
         this.btAdd.Location = new System.Drawing.Point(521, 19);
         this.btAdd.Name = "btAdd";
         this.btAdd.Size = new System.Drawing.Size(64, 23);
         this.btAdd.TabIndex = 1;
         this.btAdd.Text = "Add";
         this.btAdd.UseVisualStyleBackColor = true;
         this.btAdd.Click += new System.EventHandler(this.btAdd_Click);
         // 
         // btRemove
         // 
         this.btRemove.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
         this.btRemove.Location = new System.Drawing.Point(521, 76);
         this.btRemove.Name = "btRemove";
         this.btRemove.Size = new System.Drawing.Size(64, 23);
         this.btRemove.TabIndex = 2;
         this.btRemove.Text = "Remove";
         this.btRemove.UseVisualStyleBackColor = true;
         this.btRemove.Click += new System.EventHandler(this.btRemove_Click);
         // 
         // btCommit
         // 
         this.btCommit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
         this.btCommit.Location = new System.Drawing.Point(521, 279);
         this.btCommit.Name = "btCommit";
         this.btCommit.Size = new System.Drawing.Size(64, 23);
         this.btCommit.TabIndex = 3;
         this.btCommit.Text = "Submit";
         this.btCommit.UseVisualStyleBackColor = true;
         this.btCommit.Click += new System.EventHandler(this.btCommit_Click);
         // 
         // btClose
         // 
         this.btClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
         this.btClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.btClose.Location = new System.Drawing.Point(525, 430);
         this.btClose.Name = "btClose";
         this.btClose.Size = new System.Drawing.Size(64, 23);
         this.btClose.TabIndex = 4;
         this.btClose.Text = "Close";
         this.btClose.UseVisualStyleBackColor = true;
         // 
         // lbClearing
         // 
         this.lbClearing.Location = new System.Drawing.Point(6, 22);
         this.lbClearing.Name = "lbClearing";
         this.lbClearing.Size = new System.Drawing.Size(222, 13);
         this.lbClearing.TabIndex = 5;
         this.lbClearing.Text = "Clearing: ";
         this.lbClearing.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lbAcc_MouseClick);
         // 
         // lbFills
         // 
         this.lbFills.AutoSize = true;
         this.lbFills.Location = new System.Drawing.Point(234, 22);
         this.lbFills.Name = "lbFills";
         this.lbFills.Size = new System.Drawing.Size(27, 13);
         this.lbFills.TabIndex = 8;
         this.lbFills.Text = "Fills:";
         // 
         // lbOrder
         // 
         this.lbOrder.Location = new System.Drawing.Point(6, 45);
         this.lbOrder.Name = "lbOrder";
         this.lbOrder.Size = new System.Drawing.Size(222, 13);
         this.lbOrder.TabIndex = 11;
         this.lbOrder.Text = "Order: ";
         // 
         // groupOrder
         // 
         this.groupOrder.Controls.Add(this.chbAPS);
         this.groupOrder.Controls.Add(this.lbAllocStatus);
         this.groupOrder.Controls.Add(this.lbOrderStatus);
         this.groupOrder.Controls.Add(this.lvFills);
         this.groupOrder.Controls.Add(this.lbClearing);
         this.groupOrder.Controls.Add(this.lbFills);
         this.groupOrder.Controls.Add(this.lbOrder);
         this.groupOrder.Dock = System.Windows.Forms.DockStyle.Fill;
         this.groupOrder.Location = new System.Drawing.Point(0, 0);
         this.groupOrder.Name = "groupOrder";
         this.groupOrder.Size = new System.Drawing.Size(593, 110);
         this.groupOrder.TabIndex = 14;
         this.groupOrder.TabStop = false;
         this.groupOrder.Text = "Order";
         // 
         // chbAPS
         // 
         this.chbAPS.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
         this.chbAPS.AutoSize = true;
         this.chbAPS.Location = new System.Drawing.Point(538, 21);
         this.chbAPS.Name = "chbAPS";
         this.chbAPS.Size = new System.Drawing.Size(47, 17);
         this.chbAPS.TabIndex = 17;
         this.chbAPS.Text = "APS";
         this.chbAPS.UseVisualStyleBackColor = true;
         this.chbAPS.CheckedChanged += new System.EventHandler(this.chbAPS_CheckedChanged);
         // 
         // lbAllocStatus
         // 
         this.lbAllocStatus.Location = new System.Drawing.Point(6, 91);
         this.lbAllocStatus.Name = "lbAllocStatus";
         this.lbAllocStatus.Size = new System.Drawing.Size(222, 13);
         this.lbAllocStatus.TabIndex = 16;
         this.lbAllocStatus.Text = "Allocation Status: Not Implemeneted";
         // 
         // lbOrderStatus
         // 
         this.lbOrderStatus.Location = new System.Drawing.Point(6, 68);
         this.lbOrderStatus.Name = "lbOrderStatus";
         this.lbOrderStatus.Size = new System.Drawing.Size(222, 13);
         this.lbOrderStatus.TabIndex = 15;
         this.lbOrderStatus.Text = "Order Status: ";
         // 
         // lvFills
         // 
         this.lvFills.AllowColumnReorder = true;
         this.lvFills.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
         fillView1.ShowContract = false;
         this.lvFills.ColumnView = fillView1;
         this.lvFills.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
         this.lvFills.FullRowSelect = true;
         this.lvFills.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
         this.lvFills.HideSelection = false;
         this.lvFills.Location = new System.Drawing.Point(234, 38);
         this.lvFills.Name = "lvFills";
         this.lvFills.SelectedObject = null;
         this.lvFills.Size = new System.Drawing.Size(351, 65);
         this.lvFills.SortColumn = "Fill";
         this.lvFills.SortReverse = false;
         this.lvFills.TabIndex = 13;
         this.lvFills.UseCompatibleStateImageBehavior = false;
         this.lvFills.View = System.Windows.Forms.View.Details;
         this.lvFills.VirtualMode = true;
         this.lvFills.SelectedObjectsChanged += new System.EventHandler(this.lvFills_OnSelectedObjectsChanged);
         this.lvFills.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvFills_MouseDoubleClick);
         // 
         // groupBox2
         // 
         this.groupBox2.Controls.Add(this.sbtnLoadDefault);
         this.groupBox2.Controls.Add(this.btSplit);
         this.groupBox2.Controls.Add(this.btnReset);
         this.groupBox2.Controls.Add(this.btCommit);
         this.groupBox2.Controls.Add(this.lvAllocations);
         this.groupBox2.Controls.Add(this.btAdd);
         this.groupBox2.Controls.Add(this.btRemove);
         this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
         this.groupBox2.Location = new System.Drawing.Point(0, 0);
         this.groupBox2.Name = "groupBox2";
         this.groupBox2.Size = new System.Drawing.Size(593, 308);
         this.groupBox2.TabIndex = 15;
         this.groupBox2.TabStop = false;
         this.groupBox2.Text = "Allocation";
         // 
         // sbtnLoadDefault
         // 
         this.sbtnLoadDefault.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
         this.sbtnLoadDefault.AutoSize = true;
         this.sbtnLoadDefault.DropDownMenu = this.contextMenuStripAuto;
         this.sbtnLoadDefault.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.sbtnLoadDefault.Location = new System.Drawing.Point(521, 250);
         this.sbtnLoadDefault.Name = "sbtnLoadDefault";
         this.sbtnLoadDefault.Size = new System.Drawing.Size(64, 23);
         this.sbtnLoadDefault.TabIndex = 18;
         this.sbtnLoadDefault.Text = "Auto";
         this.sbtnLoadDefault.UseVisualStyleBackColor = true;
         this.sbtnLoadDefault.Click += new System.EventHandler(this.btnAuto_Click);
         // 
         // contextMenuStripAuto
         // 
         this.contextMenuStripAuto.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoToolStripMenuItem,
            this.auto2ToolStripMenuItem,
            this.lowAcctLowPriceToolStripMenuItem,
            this.lowAcctLowPriceToolStripMenuItem1});
         this.contextMenuStripAuto.Name = "contextMenuStripAuto";
         this.contextMenuStripAuto.Size = new System.Drawing.Size(207, 92);
         // 
         // autoToolStripMenuItem
         // 
         this.autoToolStripMenuItem.Name = "autoToolStripMenuItem";
         this.autoToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
         this.autoToolStripMenuItem.Text = "Low Account Low Price";
         this.autoToolStripMenuItem.Click += new System.EventHandler(this.LowAccountLowPrice_Click);
         // 
         // auto2ToolStripMenuItem
         // 
         this.auto2ToolStripMenuItem.Name = "auto2ToolStripMenuItem";
         this.auto2ToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
         this.auto2ToolStripMenuItem.Text = "Low Account High Price";
         this.auto2ToolStripMenuItem.Click += new System.EventHandler(this.LowAccountHighPrice_Click);
         // 
         // lowAcctLowPriceToolStripMenuItem
         // 
         this.lowAcctLowPriceToolStripMenuItem.Name = "lowAcctLowPriceToolStripMenuItem";
         this.lowAcctLowPriceToolStripMenuItem.Size = new System.Drawing.Size(206, 22);
         this.lowAcctLowPriceToolStripMenuItem.Text = "High Account Low Price";
         this.lowAcctLowPriceToolStripMenuItem.Click += new System.EventHandler(this.HighAccountLowPrice_Click);
         // 
         // lowAcctLowPriceToolStripMenuItem1
         // 
         this.lowAcctLowPriceToolStripMenuItem1.Name = "lowAcctLowPriceToolStripMenuItem1";
         this.lowAcctLowPriceToolStripMenuItem1.Size = new System.Drawing.Size(206, 22);
         this.lowAcctLowPriceToolStripMenuItem1.Text = "High Account High Price";
         this.lowAcctLowPriceToolStripMenuItem1.Click += new System.EventHandler(this.HighAccountHighPrice_Click);
         // 
         // btSplit
         // 
         this.btSplit.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
         this.btSplit.Location = new System.Drawing.Point(521, 47);
         this.btSplit.Name = "btSplit";
         this.btSplit.Size = new System.Drawing.Size(64, 23);
         this.btSplit.TabIndex = 17;
         this.btSplit.Text = "Split";
         this.btSplit.UseVisualStyleBackColor = true;
         this.btSplit.Click += new System.EventHandler(this.btSplit_Click);
         // 
         // btnReset
         // 
         this.btnReset.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
         this.btnReset.Location = new System.Drawing.Point(521, 221);
         this.btnReset.Name = "btnReset";
         this.btnReset.Size = new System.Drawing.Size(64, 23);
         this.btnReset.TabIndex = 16;
         this.btnReset.Text = "Reset";
         this.btnReset.UseVisualStyleBackColor = true;
         this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
         // 
         // lvAllocations
         // 
         this.lvAllocations.AllowColumnReorder = true;
         this.lvAllocations.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
         this.lvAllocations.CheckBoxes = true;
         instructionView1.ShowContract = false;
         instructionView1.ShowResidual = false;
         this.lvAllocations.ColumnView = instructionView1;
         this.lvAllocations.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
         this.lvAllocations.FullRowSelect = true;
         this.lvAllocations.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
         this.lvAllocations.HideSelection = false;
         this.lvAllocations.Location = new System.Drawing.Point(6, 19);
         this.lvAllocations.Name = "lvAllocations";
         this.lvAllocations.OwnerDraw = true;
         this.lvAllocations.SelectedObject = null;
         this.lvAllocations.Size = new System.Drawing.Size(509, 283);
         this.lvAllocations.SortColumn = "Instruction";
         this.lvAllocations.SortReverse = false;
         this.lvAllocations.TabIndex = 0;
         this.lvAllocations.UseCompatibleStateImageBehavior = false;
         this.lvAllocations.View = System.Windows.Forms.View.Details;
         this.lvAllocations.VirtualMode = true;
         // 
         // btDeleteTemplate
         // 
         this.btDeleteTemplate.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
         this.btDeleteTemplate.Image = Properties.Resources.Delete;
         this.btDeleteTemplate.Location = new System.Drawing.Point(294, 430);
         this.btDeleteTemplate.Name = "btDeleteTemplate";
         this.btDeleteTemplate.Size = new System.Drawing.Size(23, 23);
         this.btDeleteTemplate.TabIndex = 14;
         this.btDeleteTemplate.UseVisualStyleBackColor = true;
         this.btDeleteTemplate.Visible = false;
         this.btDeleteTemplate.Click += new System.EventHandler(this.btDeleteTemplate_Click);
         // 
         // btSaveTemplate
         // 
         this.btSaveTemplate.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
         this.btSaveTemplate.Image = Properties.Resources.Add;
         this.btSaveTemplate.Location = new System.Drawing.Point(271, 430);
         this.btSaveTemplate.Name = "btSaveTemplate";
         this.btSaveTemplate.Size = new System.Drawing.Size(23, 23);
         this.btSaveTemplate.TabIndex = 13;
         this.btSaveTemplate.UseVisualStyleBackColor = true;
         this.btSaveTemplate.Visible = false;
         this.btSaveTemplate.Click += new System.EventHandler(this.btSaveTemplate_Click);
         // 
         // label3
         // 
         this.label3.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
         this.label3.AutoSize = true;
         this.label3.Location = new System.Drawing.Point(12, 435);
         this.label3.Name = "label3";
         this.label3.Size = new System.Drawing.Size(103, 13);
         this.label3.TabIndex = 9;
         this.label3.Text = "Allocation Template:";
         this.label3.Visible = false;
         // 
         // cbTemplate
         // 
         this.cbTemplate.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
         this.cbTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbTemplate.FormattingEnabled = true;
         this.cbTemplate.Location = new System.Drawing.Point(116, 431);
         this.cbTemplate.Name = "cbTemplate";
         this.cbTemplate.Size = new System.Drawing.Size(149, 21);
         this.cbTemplate.TabIndex = 8;
         this.cbTemplate.Visible = false;
         this.cbTemplate.SelectedIndexChanged += new System.EventHandler(this.cbTemplate_SelectedIndexChanged);
         // 
         // splitContainer1
         // 
         this.splitContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
         this.splitContainer1.Location = new System.Drawing.Point(4, 2);
         this.splitContainer1.Name = "splitContainer1";
         this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
         this.splitContainer1.Panel1.Controls.Add(this.groupOrder);
         this.splitContainer1.Panel1MinSize = 110;
         this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
         this.splitContainer1.Size = new System.Drawing.Size(593, 422);
         this.splitContainer1.SplitterDistance = 110;
         this.splitContainer1.TabIndex = 17;
         // 
         // AllocationInstructionsDialog
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(601, 465);
         this.Controls.Add(this.splitContainer1);
         this.Controls.Add(this.btClose);
         this.Controls.Add(this.btDeleteTemplate);
         this.Controls.Add(this.label3);
         this.Controls.Add(this.cbTemplate);
         this.Controls.Add(this.btSaveTemplate);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
         this.MinimumSize = new System.Drawing.Size(427, 415);
         this.Name = "AllocationInstructionsDialog";
         this.Text = "Allocation Instructions";
         this.groupOrder.ResumeLayout(false);
         this.groupOrder.PerformLayout();
         this.groupBox2.ResumeLayout(false);
         this.groupBox2.PerformLayout();
         this.contextMenuStripAuto.ResumeLayout(false);
         this.splitContainer1.Panel1.ResumeLayout(false);
         this.splitContainer1.Panel2.ResumeLayout(false);
         this.splitContainer1.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      #endregion

      private InstructionListView lvAllocations;
      private System.Windows.Forms.Button btAdd;
      private System.Windows.Forms.Button btRemove;
      private System.Windows.Forms.Button btCommit;
      private System.Windows.Forms.Button btClose;
      private System.Windows.Forms.Label lbClearing;
      private System.Windows.Forms.Label lbFills;
      private System.Windows.Forms.Label lbOrder;
      private System.Windows.Forms.GroupBox groupOrder;
      private System.Windows.Forms.GroupBox groupBox2;
      private System.Windows.Forms.ComboBox cbTemplate;
      private System.Windows.Forms.Label label3;
      private FillListView lvFills;
      private System.Windows.Forms.Button btDeleteTemplate;
      private System.Windows.Forms.Button btSaveTemplate;
      private System.Windows.Forms.Label lbAllocStatus;
      private System.Windows.Forms.Label lbOrderStatus;
      private System.Windows.Forms.Button btnReset;
      private System.Windows.Forms.CheckBox chbAPS;
      private System.Windows.Forms.Button btSplit;
      private System.Windows.Forms.SplitContainer splitContainer1;
      private BRIRETO.WinForms.Controls.SplitButton sbtnLoadDefault;
      private System.Windows.Forms.ContextMenuStrip contextMenuStripAuto;
      private System.Windows.Forms.ToolStripMenuItem autoToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem auto2ToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem lowAcctLowPriceToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem lowAcctLowPriceToolStripMenuItem1;
   }
}
