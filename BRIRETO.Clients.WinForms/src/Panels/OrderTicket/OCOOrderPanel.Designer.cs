using System.ComponentModel;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Panels.OrderTicket
{
	partial class OCOOrderPanel
	{
		private IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
				components.Dispose();
			if (disposing && !DesignMode)
				Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(OCOOrderPanel));
			this.groupOperations = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actTransmit = new BRIRETO.WinForms.ActionList.Action();
			this.actClear = new BRIRETO.WinForms.ActionList.Action();
			this.pnlBottomButtons = new System.Windows.Forms.Panel();
			this.btnDeleteTemplate = new System.Windows.Forms.Button();
			this.btnSaveTemplate = new System.Windows.Forms.Button();
			this.templateCombo = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.button5 = new System.Windows.Forms.Button();
			this.button6 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.button4 = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnTransmit = new System.Windows.Forms.Button();
			this.groupQuickOrders = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actBuyStopOrLimit = new BRIRETO.WinForms.ActionList.Action();
			this.actBuyOrSellStop = new BRIRETO.WinForms.ActionList.Action();
			this.actSellStopOrLimit = new BRIRETO.WinForms.ActionList.Action();
			this.actBuyOrSellLimit = new BRIRETO.WinForms.ActionList.Action();
			this.groupTemplates = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actSaveTemplate = new BRIRETO.WinForms.ActionList.Action();
			this.actDeleteTemplate = new BRIRETO.WinForms.ActionList.Action();
			this.actTemplates = new BRIRETO.WinForms.ActionList.Action();
			this.ocoTicket = new BRIRETO.Clients.WinForms.Controls.OrderTicket.OCOTicket();
			((ISupportInitialize)(this.actionList)).BeginInit();
			this.pnlBottomButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.groupOperations);
			this.actionList.ActionGroups.Add(this.groupQuickOrders);
			this.actionList.ActionGroups.Add(this.groupTemplates);
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// groupOperations
			// 
			this.groupOperations.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
				this.actTransmit,
				this.actClear});
			this.groupOperations.Name = "groupOperations";
			resources.ApplyResources(this.groupOperations, "groupOperations");
			// 
			// actTransmit
			// 
			this.actTransmit.Name = "actTransmit";
			this.actTransmit.Shortcut = Keys.F12;
			resources.ApplyResources(this.actTransmit, "actTransmit");
			this.actTransmit.Click += new System.EventHandler(this.actTransmit_Click);
			// 
			// actClear
			// 
			this.actClear.Name = "actClear";
			this.actClear.Shortcut = Keys.F8;
			resources.ApplyResources(this.actClear, "actClear");
			this.actClear.Click += new System.EventHandler(this.actNewOrder_Click);
			// 
			// pnlBottomButtons
			// 
			resources.ApplyResources(this.pnlBottomButtons, "pnlBottomButtons");
			this.pnlBottomButtons.Controls.Add(this.btnDeleteTemplate);
			this.pnlBottomButtons.Controls.Add(this.btnSaveTemplate);
			this.pnlBottomButtons.Controls.Add(this.templateCombo);
			this.pnlBottomButtons.Controls.Add(this.label1);
			this.pnlBottomButtons.Controls.Add(this.panel2);
			this.pnlBottomButtons.Controls.Add(this.button5);
			this.pnlBottomButtons.Controls.Add(this.button6);
			this.pnlBottomButtons.Controls.Add(this.button3);
			this.pnlBottomButtons.Controls.Add(this.button4);
			this.pnlBottomButtons.Controls.Add(this.panel1);
			this.pnlBottomButtons.Controls.Add(this.btnClear);
			this.pnlBottomButtons.Controls.Add(this.btnTransmit);
			this.pnlBottomButtons.Name = "pnlBottomButtons";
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
			// templateCombo
			// 
			this.templateCombo.FormattingEnabled = true;
			resources.ApplyResources(this.templateCombo, "templateCombo");
			this.templateCombo.Name = "templateCombo";
			this.templateCombo.SelectionChangeCommitted += new System.EventHandler(this.templateCombo_SelectionChangeCommitted);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.panel2, "panel2");
			this.panel2.Name = "panel2";
			// 
			// button5
			// 
			this.actionList.SetAction(this.button5, "actBuyOrSellLimit");
			resources.ApplyResources(this.button5, "button5");
			this.button5.Name = "button5";
			this.button5.UseVisualStyleBackColor = true;
			// 
			// button6
			// 
			this.actionList.SetAction(this.button6, "actSellStopOrLimit");
			resources.ApplyResources(this.button6, "button6");
			this.button6.Name = "button6";
			this.button6.UseVisualStyleBackColor = true;
			// 
			// button3
			// 
			this.actionList.SetAction(this.button3, "actBuyOrSellStop");
			resources.ApplyResources(this.button3, "button3");
			this.button3.Name = "button3";
			this.button3.UseVisualStyleBackColor = true;
			// 
			// button4
			// 
			this.actionList.SetAction(this.button4, "actBuyStopOrLimit");
			resources.ApplyResources(this.button4, "button4");
			this.button4.Name = "button4";
			this.button4.UseVisualStyleBackColor = true;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// btnClear
			// 
			this.actionList.SetAction(this.btnClear, "actClear");
			resources.ApplyResources(this.btnClear, "btnClear");
			this.btnClear.Name = "btnClear";
			this.btnClear.UseVisualStyleBackColor = true;
			// 
			// btnTransmit
			// 
			this.actionList.SetAction(this.btnTransmit, "actTransmit");
			resources.ApplyResources(this.btnTransmit, "btnTransmit");
			this.btnTransmit.Name = "btnTransmit";
			this.btnTransmit.UseVisualStyleBackColor = true;
			// 
			// groupQuickOrders
			// 
			this.groupQuickOrders.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
				this.actBuyStopOrLimit,
				this.actBuyOrSellStop,
				this.actSellStopOrLimit,
				this.actBuyOrSellLimit});
			this.groupQuickOrders.Name = "groupQuickOrders";
			resources.ApplyResources(this.groupQuickOrders, "groupQuickOrders");
			// 
			// actBuyStopOrLimit
			// 
			this.actBuyStopOrLimit.Name = "actBuyStopOrLimit";
			this.actBuyStopOrLimit.Shortcut = Keys.F3;
			resources.ApplyResources(this.actBuyStopOrLimit, "actBuyStopOrLimit");
			this.actBuyStopOrLimit.Click += new System.EventHandler(this.OnRapidAction);
			// 
			// actBuyOrSellStop
			// 
			this.actBuyOrSellStop.Name = "actBuyOrSellStop";
			this.actBuyOrSellStop.Shortcut = Keys.F5;
			resources.ApplyResources(this.actBuyOrSellStop, "actBuyOrSellStop");
			this.actBuyOrSellStop.Click += new System.EventHandler(this.OnRapidAction);
			// 
			// actSellStopOrLimit
			// 
			this.actSellStopOrLimit.Name = "actSellStopOrLimit";
			this.actSellStopOrLimit.Shortcut = Keys.F4;
			resources.ApplyResources(this.actSellStopOrLimit, "actSellStopOrLimit");
			this.actSellStopOrLimit.Click += new System.EventHandler(this.OnRapidAction);
			// 
			// actBuyOrSellLimit
			// 
			this.actBuyOrSellLimit.Name = "actBuyOrSellLimit";
			this.actBuyOrSellLimit.Shortcut = Keys.F6;
			resources.ApplyResources(this.actBuyOrSellLimit, "actBuyOrSellLimit");
			this.actBuyOrSellLimit.Click += new System.EventHandler(this.OnRapidAction);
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
			this.actSaveTemplate.Name = "actSaveTemplate";
			resources.ApplyResources(this.actSaveTemplate, "actSaveTemplate");
			this.actSaveTemplate.Click += new System.EventHandler(this.actSaveTemplate_Click);
			// 
			// actDeleteTemplate
			// 
			this.actDeleteTemplate.Enabled = false;
			this.actDeleteTemplate.Name = "actDeleteTemplate";
			resources.ApplyResources(this.actDeleteTemplate, "actDeleteTemplate");
			this.actDeleteTemplate.Click += new System.EventHandler(this.actDeleteTemplate_Click);
			// 
			// actTemplates
			// 
			this.actTemplates.HasCases = true;
			this.actTemplates.Name = "actTemplates";
			resources.ApplyResources(this.actTemplates, "actTemplates");
			this.actTemplates.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actTemplates_CaseClick);
			// 
			// ocoTicket
			// 
			this.ocoTicket.Comments = "OCO";
			resources.ApplyResources(this.ocoTicket, "ocoTicket");
			this.ocoTicket.Name = "ocoTicket";
			// 
			// OCOOrderPanel
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.ocoTicket);
			this.Controls.Add(this.pnlBottomButtons);
			this.MinimumSize = new System.Drawing.Size(657, 277);
			this.Name = "OCOOrderPanel";
			((ISupportInitialize)(this.actionList)).EndInit();
			this.pnlBottomButtons.ResumeLayout(false);
			this.pnlBottomButtons.PerformLayout();
			this.ResumeLayout(false);
		}

		private BRIRETO.WinForms.ActionList.ActionGroup groupOperations;
		private BRIRETO.WinForms.ActionList.Action actTransmit;
		private BRIRETO.WinForms.ActionList.Action actClear;
		private System.Windows.Forms.Button btnDeleteTemplate;
		private System.Windows.Forms.Button btnSaveTemplate;
		private System.Windows.Forms.ComboBox templateCombo;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.Button button6;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnTransmit;
		private BRIRETO.WinForms.ActionList.ActionGroup groupQuickOrders;
		private BRIRETO.WinForms.ActionList.Action actBuyStopOrLimit;
		private BRIRETO.WinForms.ActionList.Action actBuyOrSellStop;
		private BRIRETO.WinForms.ActionList.Action actSellStopOrLimit;
		private BRIRETO.WinForms.ActionList.Action actBuyOrSellLimit;
		private BRIRETO.WinForms.ActionList.ActionGroup groupTemplates;
		private BRIRETO.WinForms.ActionList.Action actSaveTemplate;
		private BRIRETO.WinForms.ActionList.Action actDeleteTemplate;
		private BRIRETO.WinForms.ActionList.Action actTemplates;
		protected System.Windows.Forms.Panel pnlBottomButtons;
		private BRIRETO.Clients.WinForms.Controls.OrderTicket.OCOTicket ocoTicket;
	}
}
