using System;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Domain.Common;
using BRIRETO.WinForms.ActionList;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket
{
    partial class CompoundOrderPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompoundOrderPanel));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label5 = new System.Windows.Forms.Label();
            this.qtyCombo = new BRIRETO.Clients.WinForms.Controls.QuantityEditor();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.llAddToQuotes = new System.Windows.Forms.LinkLabel();
            this.rbSell = new System.Windows.Forms.RadioButton();
            this.rbBuy = new System.Windows.Forms.RadioButton();
            this.contractCombo = new BRIRETO.Clients.WinForms.Controls.ContractLookup();
            this.templateCombo = new System.Windows.Forms.ComboBox();
            this.labelTemplate = new System.Windows.Forms.Label();
            this.gbTimes = new System.Windows.Forms.GroupBox();
            this.tpEnd = new BRIRETO.Clients.WinForms.Controls.TimePicker();
            this.tpStart = new BRIRETO.Clients.WinForms.Controls.TimePicker();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.groupOperations = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actTransmit = new BRIRETO.WinForms.ActionList.Action();
            this.actNewOrder = new BRIRETO.WinForms.ActionList.Action();
            this.actModify = new BRIRETO.WinForms.ActionList.Action();
            this.actCancel = new BRIRETO.WinForms.ActionList.Action();
            this.groupTemplates = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actSaveTemplate = new BRIRETO.WinForms.ActionList.Action();
            this.actDeleteTemplate = new BRIRETO.WinForms.ActionList.Action();
            this.actTemplates = new BRIRETO.WinForms.ActionList.Action();
            this.lModifying = new System.Windows.Forms.Label();
            this.labelQty = new System.Windows.Forms.Label();
            this.labelSym = new System.Windows.Forms.Label();
            this.gbLegs = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.panel = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.btnModify = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnTransmit = new System.Windows.Forms.Button();
            this.btnDeleteTemplate = new System.Windows.Forms.Button();
            this.btnSaveTemplate = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.pedPrice = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
            this.lblPrice = new System.Windows.Forms.Label();
            this.orderFlagsCombo = new OrderFlagsCombo();
            this.label1 = new System.Windows.Forms.Label();
            this.orderTypeCombo = new OrderTypeCombo();
            this.label6 = new System.Windows.Forms.Label();
            this.pedDelta = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
            this.pedAux = new BRIRETO.Clients.WinForms.Controls.PriceEditBox();
            this.lblPrice2 = new System.Windows.Forms.Label();
            this.lbDelta = new System.Windows.Forms.Label();
            this.commentsPanel = new System.Windows.Forms.Panel();
            this.commentsTextBox = new System.Windows.Forms.TextBox();
            this.commentsLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.gbTimes.SuspendLayout();
            this.gbLegs.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.commentsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupOperations);
            this.actionList.ActionGroups.Add(this.groupTemplates);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            //
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.qtyCombo);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.llAddToQuotes);
            this.groupBox2.Controls.Add(this.rbSell);
            this.groupBox2.Controls.Add(this.rbBuy);
            this.groupBox2.Controls.Add(this.contractCombo);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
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
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // llAddToQuotes
            // 
            resources.ApplyResources(this.llAddToQuotes, "llAddToQuotes");
            this.llAddToQuotes.Name = "llAddToQuotes";
            this.llAddToQuotes.TabStop = true;
            this.llAddToQuotes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llAddToQuotes_LinkClicked);
            // 
            // rbSell
            // 
            resources.ApplyResources(this.rbSell, "rbSell");
            this.rbSell.BackColor = System.Drawing.SystemColors.Control;
            this.rbSell.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbSell.Name = "rbSell";
            this.rbSell.UseVisualStyleBackColor = false;
            this.rbSell.Click += new System.EventHandler(this.rbSell_Click);
            // 
            // rbBuy
            // 
            resources.ApplyResources(this.rbBuy, "rbBuy");
            this.rbBuy.BackColor = System.Drawing.SystemColors.Control;
            this.rbBuy.ForeColor = System.Drawing.SystemColors.ControlText;
            this.rbBuy.Name = "rbBuy";
            this.rbBuy.UseVisualStyleBackColor = false;
            this.rbBuy.Click += new System.EventHandler(this.rbSell_Click);
            // 
            // contractCombo
            // 
            resources.ApplyResources(this.contractCombo, "contractCombo");
            this.contractCombo.BackColor = System.Drawing.Color.Transparent;
            this.contractCombo.Name = "contractCombo";
            this.contractCombo.SimpleTabStopOrder = true;
            this.contractCombo.SelectedValueChanged += new System.EventHandler(this.contractCombo_SelectedValueChanged);
            // 
            // templateCombo
            // 
            this.templateCombo.FormattingEnabled = true;
            resources.ApplyResources(this.templateCombo, "templateCombo");
            this.templateCombo.Name = "templateCombo";
            this.templateCombo.SelectionChangeCommitted += new System.EventHandler(this.templateCombo_SelectionChangeCommitted);
            // 
            // labelTemplate
            // 
            resources.ApplyResources(this.labelTemplate, "labelTemplate");
            this.labelTemplate.Name = "labelTemplate";
            // 
            // gbTimes
            // 
            this.gbTimes.Controls.Add(this.tpEnd);
            this.gbTimes.Controls.Add(this.tpStart);
            this.gbTimes.Controls.Add(this.label8);
            this.gbTimes.Controls.Add(this.label9);
            this.gbTimes.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.gbTimes, "gbTimes");
            this.gbTimes.Name = "gbTimes";
            this.gbTimes.TabStop = false;
            // 
            // tpEnd
            // 
            this.tpEnd.CancelMode = true;
            resources.ApplyResources(this.tpEnd, "tpEnd");
            this.tpEnd.MaximumTime = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpEnd.MaximumTimeSliding = false;
            this.tpEnd.MinimumTime = new System.DateTime(1753, 1, 1, 11, 0, 0, 0);
            this.tpEnd.Name = "tpEnd";
            this.tpEnd.RelatedValue = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpEnd.ShowDate = false;
            this.tpEnd.UTCMinimumTime = new System.DateTime(1753, 1, 1, 5, 0, 0, 0);
            this.tpEnd.UTCValue = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpEnd.Value = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            // 
            // tpStart
            // 
            this.tpStart.CancelMode = false;
            resources.ApplyResources(this.tpStart, "tpStart");
            this.tpStart.MaximumTime = new System.DateTime(9998, 12, 31, 0, 0, 0, 0);
            this.tpStart.MaximumTimeSliding = false;
            this.tpStart.MinimumTime = new System.DateTime(1753, 1, 1, 11, 0, 0, 0);
            this.tpStart.Name = "tpStart";
            this.tpStart.RelatedValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.tpStart.ShowDate = false;
            this.tpStart.UTCMinimumTime = new System.DateTime(1753, 1, 1, 5, 0, 0, 0);
            this.tpStart.UTCValue = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            this.tpStart.Value = new System.DateTime(1753, 1, 1, 0, 0, 0, 0);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // groupOperations
            // 
            this.groupOperations.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actTransmit,
            this.actNewOrder,
            this.actModify,
            this.actCancel});
            this.groupOperations.Name = "groupOperations";
            resources.ApplyResources(this.groupOperations, "groupOperations");
            // 
            // actTransmit
            // 
            this.actTransmit.Enabled = false;
            this.actTransmit.IntroductionDate = new System.DateTime(2008, 3, 8, 20, 34, 48, 718);
            this.actTransmit.Name = "actTransmit";
            this.actTransmit.Shortcut = System.Windows.Forms.Keys.F12;
            resources.ApplyResources(this.actTransmit, "actTransmit");
            this.actTransmit.Click += new System.EventHandler(this.actTransmit_Click);
            // 
            // actNewOrder
            // 
            this.actNewOrder.IntroductionDate = new System.DateTime(2008, 3, 8, 20, 47, 33, 828);
            this.actNewOrder.Name = "actNewOrder";
            this.actNewOrder.Shortcut = System.Windows.Forms.Keys.F8;
            resources.ApplyResources(this.actNewOrder, "actNewOrder");
            this.actNewOrder.Click += new System.EventHandler(this.actNewOrder_Click);
            // 
            // actModify
            // 
            this.actModify.IntroductionDate = new System.DateTime(2008, 4, 10, 0, 12, 3, 109);
            this.actModify.Name = "actModify";
            this.actModify.Shortcut = System.Windows.Forms.Keys.F10;
            resources.ApplyResources(this.actModify, "actModify");
            this.actModify.Click += new System.EventHandler(this.actModify_Click);
            // 
            // actCancel
            // 
            this.actCancel.IntroductionDate = new System.DateTime(2008, 4, 10, 0, 12, 18, 828);
            this.actCancel.Name = "actCancel";
            this.actCancel.Shortcut = System.Windows.Forms.Keys.F9;
            resources.ApplyResources(this.actCancel, "actCancel");
            this.actCancel.Click += new System.EventHandler(this.actCancel_Click);
            // 
            // groupTemplates
            // 
            this.groupTemplates.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actSaveTemplate,
            this.actDeleteTemplate,
            this.actTemplates});
            this.groupTemplates.Name = "groupTemplates";
            resources.ApplyResources(this.groupTemplates, "groupTemplates");
            // 
            // actSaveTemplate
            // 
            this.actSaveTemplate.Enabled = false;
            this.actSaveTemplate.IntroductionDate = new System.DateTime(2008, 3, 1, 18, 1, 6, 31);
            this.actSaveTemplate.Name = "actSaveTemplate";
            resources.ApplyResources(this.actSaveTemplate, "actSaveTemplate");
            this.actSaveTemplate.Click += new System.EventHandler(this.actSaveTemplate_Click);
            // 
            // actDeleteTemplate
            // 
            this.actDeleteTemplate.Enabled = false;
            this.actDeleteTemplate.IntroductionDate = new System.DateTime(2008, 3, 1, 18, 1, 23, 187);
            this.actDeleteTemplate.Name = "actDeleteTemplate";
            resources.ApplyResources(this.actDeleteTemplate, "actDeleteTemplate");
            this.actDeleteTemplate.Click += new System.EventHandler(this.actDeleteTemplate_Click);
            // 
            // actTemplates
            // 
            this.actTemplates.HasCases = true;
            this.actTemplates.IntroductionDate = new System.DateTime(2008, 3, 1, 18, 2, 32, 31);
            this.actTemplates.Name = "actTemplates";
            resources.ApplyResources(this.actTemplates, "actTemplates");
            this.actTemplates.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actTemplates_CaseClick);
            // 
            // lModifying
            // 
            resources.ApplyResources(this.lModifying, "lModifying");
            this.lModifying.ForeColor = System.Drawing.Color.Red;
            this.lModifying.Name = "lModifying";
            // 
            // labelQty
            // 
            resources.ApplyResources(this.labelQty, "labelQty");
            this.labelQty.Name = "labelQty";
            // 
            // labelSym
            // 
            resources.ApplyResources(this.labelSym, "labelSym");
            this.labelSym.Name = "labelSym";
            // 
            // gbLegs
            // 
            this.gbLegs.Controls.Add(this.label4);
            this.gbLegs.Controls.Add(this.panel);
            this.gbLegs.Controls.Add(this.labelSym);
            this.gbLegs.Controls.Add(this.labelQty);
            resources.ApplyResources(this.gbLegs, "gbLegs");
            this.gbLegs.Name = "gbLegs";
            this.gbLegs.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // panel
            // 
            resources.ApplyResources(this.panel, "panel");
            this.panel.Name = "panel";
            // 
            // panelBottom
            // 
            resources.ApplyResources(this.panelBottom, "panelBottom");
            this.panelBottom.Controls.Add(this.btnModify);
            this.panelBottom.Controls.Add(this.btnCancel);
            this.panelBottom.Controls.Add(this.btnNew);
            this.panelBottom.Controls.Add(this.btnTransmit);
            this.panelBottom.Name = "panelBottom";
            // 
            // btnModify
            //
            this.actionList.SetAction(this.btnModify, "actModify");
            resources.ApplyResources(this.btnModify, "btnModify");
            this.btnModify.Name = "btnModify";
            this.btnModify.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.actionList.SetAction(this.btnCancel, "actCancel");
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnNew
            // 
            this.actionList.SetAction(this.btnNew, "actNewOrder");
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Name = "btnNew";
            this.btnNew.UseVisualStyleBackColor = true; 
            // 
            // btnTransmit
            // 
            this.actionList.SetAction(this.btnTransmit, "actTransmit");
            resources.ApplyResources(this.btnTransmit, "btnTransmit");
            this.btnTransmit.Name = "btnTransmit";
            this.btnTransmit.UseVisualStyleBackColor = true; 
            // 
            // btnDeleteTemplate
            // 
            this.actionList.SetAction(this.btnDeleteTemplate, "actDeleteTemplate");
            resources.ApplyResources(this.btnDeleteTemplate, "btnDeleteTemplate");
            this.btnDeleteTemplate.Name = "btnDeleteTemplate";
            this.btnDeleteTemplate.UseVisualStyleBackColor = true;
             // 
            // btnSaveTemplate
            // 
            this.actionList.SetAction(this.btnSaveTemplate, "actSaveTemplate");
            resources.ApplyResources(this.btnSaveTemplate, "btnSaveTemplate");
            this.btnSaveTemplate.Name = "btnSaveTemplate";
            this.btnSaveTemplate.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.pedPrice);
            this.groupBox3.Controls.Add(this.lblPrice);
            this.groupBox3.Controls.Add(this.orderFlagsCombo);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.orderTypeCombo);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.pedDelta);
            this.groupBox3.Controls.Add(this.pedAux);
            this.groupBox3.Controls.Add(this.lblPrice2);
            this.groupBox3.Controls.Add(this.lbDelta);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // pedPrice
            // 
            this.pedPrice.BackColor = System.Drawing.SystemColors.Window;
            this.pedPrice.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedPrice, "pedPrice");
            this.pedPrice.MaxValue = 1000000;
            this.pedPrice.MinValue = -1000000;
            this.pedPrice.Name = "pedPrice";
            this.pedPrice.Price = 0;
            // 
            // lblPrice
            // 
            resources.ApplyResources(this.lblPrice, "lblPrice");
            this.lblPrice.Name = "lblPrice";
            // 
            // orderFlagsCombo
            // 
            this.orderFlagsCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.orderFlagsCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.orderFlagsCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.orderFlagsCombo.DropDownHeight = 150;
            this.orderFlagsCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.orderFlagsCombo, "orderFlagsCombo");
            this.orderFlagsCombo.FormattingEnabled = true;
            this.orderFlagsCombo.Name = "orderFlagsCombo";
            this.orderFlagsCombo.SelectedValue = OrderFlags.None;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // orderTypeCombo
            // 
            this.orderTypeCombo.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
            this.orderTypeCombo.DisabledForeColor = System.Drawing.SystemColors.GrayText;
            this.orderTypeCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.orderTypeCombo.DropDownHeight = 150;
            this.orderTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.orderTypeCombo, "orderTypeCombo");
            this.orderTypeCombo.FormattingEnabled = true;
            this.orderTypeCombo.Name = "orderTypeCombo";
            this.orderTypeCombo.SelectedValue = OrderType.Market;
            this.orderTypeCombo.SelectedIndexChanged += new System.EventHandler(this.orderTypeCombo_SelectedIndexChanged);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // pedDelta
            // 
            this.pedDelta.BackColor = System.Drawing.SystemColors.Window;
            this.pedDelta.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedDelta, "pedDelta");
            this.pedDelta.MaxValue = 1000000;
            this.pedDelta.MinValue = 0;
            this.pedDelta.Name = "pedDelta";
            this.pedDelta.Price = 0;
            // 
            // pedAux
            // 
            this.pedAux.BackColor = System.Drawing.SystemColors.Window;
            this.pedAux.ForeColor = System.Drawing.SystemColors.WindowText;
            resources.ApplyResources(this.pedAux, "pedAux");
            this.pedAux.MaxValue = 1000000;
            this.pedAux.MinValue = -1000000;
            this.pedAux.Name = "pedAux";
            this.pedAux.Price = 0;
            // 
            // lblPrice2
            // 
            resources.ApplyResources(this.lblPrice2, "lblPrice2");
            this.lblPrice2.Name = "lblPrice2";
            // 
            // lbDelta
            // 
            resources.ApplyResources(this.lbDelta, "lbDelta");
            this.lbDelta.Name = "lbDelta";
            // 
            // commentsPanel
            // 
            resources.ApplyResources(this.commentsPanel, "commentsPanel");
            this.commentsPanel.Controls.Add(this.commentsTextBox);
            this.commentsPanel.Controls.Add(this.commentsLabel);
            this.commentsPanel.Name = "commentsPanel";
            // 
            // commentsTextBox
            // 
            resources.ApplyResources(this.commentsTextBox, "commentsTextBox");
            this.commentsTextBox.Name = "commentsTextBox";
            // 
            // commentsLabel
            // 
            resources.ApplyResources(this.commentsLabel, "commentsLabel");
            this.commentsLabel.Name = "commentsLabel";
            // 
            // CompoundOrderPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.commentsPanel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.btnDeleteTemplate);
            this.Controls.Add(this.btnSaveTemplate);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.gbTimes);
            this.Controls.Add(this.gbLegs);
            this.Controls.Add(this.lModifying);
            this.Controls.Add(this.templateCombo);
            this.Controls.Add(this.labelTemplate);
            this.MinimumSize = new System.Drawing.Size(718, 266);
            this.Name = "CompoundOrderPanel";
            this.Load += new System.EventHandler(this.OptionsOrderPanel_Load);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbTimes.ResumeLayout(false);
            this.gbTimes.PerformLayout();
            this.gbLegs.ResumeLayout(false);
            this.gbLegs.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.commentsPanel.ResumeLayout(false);
            this.commentsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox templateCombo;
        private System.Windows.Forms.Label labelTemplate;
        private System.Windows.Forms.GroupBox gbTimes;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private BRIRETO.WinForms.ActionList.ActionGroup groupOperations;
        private BRIRETO.WinForms.ActionList.ActionGroup groupTemplates;
        private BRIRETO.WinForms.ActionList.Action actSaveTemplate;
        private BRIRETO.WinForms.ActionList.Action actDeleteTemplate;
        private BRIRETO.WinForms.ActionList.Action actTemplates;
        private BRIRETO.WinForms.ActionList.Action actTransmit;
        private BRIRETO.WinForms.ActionList.Action actNewOrder;
        private System.Windows.Forms.LinkLabel llAddToQuotes;
        private BRIRETO.WinForms.ActionList.Action actModify;
        private BRIRETO.WinForms.ActionList.Action actCancel;
        private System.Windows.Forms.Label lModifying;
        private System.Windows.Forms.Label labelQty;
        private System.Windows.Forms.Label labelSym;

        private TimePicker tpEnd;
        private TimePicker tpStart;

        private ContractLookup contractCombo;
        private System.Windows.Forms.RadioButton rbBuy;
        private System.Windows.Forms.RadioButton rbSell;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox gbLegs;
        private System.Windows.Forms.Panel panel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private BRIRETO.Clients.WinForms.Controls.QuantityEditor qtyCombo;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnTransmit;
        private System.Windows.Forms.Button btnDeleteTemplate;
        private System.Windows.Forms.Button btnSaveTemplate;
        private System.Windows.Forms.GroupBox groupBox3;
        private PriceEditBox pedPrice;
        private System.Windows.Forms.Label lblPrice;
        private OrderFlagsCombo orderFlagsCombo;
        private System.Windows.Forms.Label label1;
        private OrderTypeCombo orderTypeCombo;
        private System.Windows.Forms.Label label6;
        private Controls.PriceEditBox pedDelta;
        private Controls.PriceEditBox pedAux;
        private System.Windows.Forms.Label lblPrice2;
        private System.Windows.Forms.Label lbDelta;
        private System.Windows.Forms.Panel commentsPanel;
        private System.Windows.Forms.TextBox commentsTextBox;
        private System.Windows.Forms.Label commentsLabel;
    }
}
