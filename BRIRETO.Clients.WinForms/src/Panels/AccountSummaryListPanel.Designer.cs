namespace BRIRETO.Clients.WinForms.Panels
{
	partial class AccountSummaryListPanel
	{
		private System.ComponentModel.IContainer components;
		private BRIRETO.WinForms.ActionList.ActionGroup groupDefault;
		private BRIRETO.WinForms.ActionList.Action actAllCurrencies;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
		private BRIRETO.Clients.WinForms.Controls.OptionsPLActions optionsPLActions;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountSummaryListPanel));
			this.groupDefault = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actAllCurrencies = new BRIRETO.WinForms.ActionList.Action();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.optionsPLActions = new BRIRETO.Clients.WinForms.Controls.OptionsPLActions(this.components);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.groupDefault);
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// groupDefault
			// 
			this.groupDefault.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
				this.actAllCurrencies});
			this.groupDefault.Name = "groupDefault";
			resources.ApplyResources(this.groupDefault, "groupDefault");
			// 
			// actAllCurrencies
			// 
			this.actAllCurrencies.Name = "actAllCurrencies";
			resources.ApplyResources(this.actAllCurrencies, "actAllCurrencies");
			this.actAllCurrencies.Click += new System.EventHandler(this.actAllCurrencies_Click);
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Name = "contextMenuStrip";
			resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
			// 
			// AccountSummaryListPanel
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "AccountSummaryListPanel";
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
