namespace BRIRETO.Clients.WinForms.Panels
{
	partial class AvgPositionListPanel
	{
		private System.ComponentModel.IContainer components;
		private BRIRETO.WinForms.ActionList.ActionGroup actGroup;
		private BRIRETO.WinForms.ActionList.Action actExit;
		private BRIRETO.WinForms.ActionList.ActionGroup groupFilter;
		private BRIRETO.WinForms.ActionList.Action actAvgPriceFormat;
		private BRIRETO.WinForms.ActionList.Action actExitAll;
		private BRIRETO.WinForms.ActionList.Action actRoll;
		private BRIRETO.WinForms.ActionList.Action actPosTask;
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvgPositionListPanel));
			this.actGroup = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actExit = new BRIRETO.WinForms.ActionList.Action();
			this.actExitAll = new BRIRETO.WinForms.ActionList.Action();
			this.actAvgPriceFormat = new BRIRETO.WinForms.ActionList.Action();
			this.actRoll = new BRIRETO.WinForms.ActionList.Action();
			this.actPosTask = new BRIRETO.WinForms.ActionList.Action();
			this.groupFilter = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.optionsPLActions = new BRIRETO.Clients.WinForms.Controls.OptionsPLActions(this.components);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.actGroup);
			this.actionList.ActionGroups.Add(this.groupFilter);
			this.actionList.Update += new System.EventHandler(this.actionList_Update);
			// 
			// actGroup
			// 
			this.actGroup.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
				this.actExit,
				this.actExitAll,
				this.actAvgPriceFormat,
				this.actRoll,
				this.actPosTask});
			this.actGroup.Name = "actGroup";
			resources.ApplyResources(this.actGroup, "actGroup");
			// 
			// actExit
			// 
			this.actExit.Name = "actExit";
			this.actExit.Shortcut = System.Windows.Forms.Keys.F2;
			resources.ApplyResources(this.actExit, "actExit");
			this.actExit.Click += new System.EventHandler(this.actExit_Click);
			// 
			// actExitAll
			// 
			this.actExitAll.Name = "actExitAll";
			resources.ApplyResources(this.actExitAll, "actExitAll");
			this.actExitAll.Click += new System.EventHandler(this.actExitAll_Click);
			// 
			// actAvgPriceFormat
			// 
			this.actAvgPriceFormat.Name = "actAvgPriceFormat";
			resources.ApplyResources(this.actAvgPriceFormat, "actAvgPriceFormat");
			this.actAvgPriceFormat.Click += new System.EventHandler(this.actAvgPriceFormat_Click);
			// 
			// actRoll
			// 
			this.actRoll.Name = "actRoll";
			resources.ApplyResources(this.actRoll, "actRoll");
			this.actRoll.Click += new System.EventHandler(this.actRoll_Click);
			// 
			// actPosTask
			// 
			this.actPosTask.Name = "actPosTask";
			resources.ApplyResources(this.actPosTask, "actPosTask");
			this.actPosTask.Click += new System.EventHandler(this.actPosTask_Click);
			// 
			// groupFilter
			// 
			this.groupFilter.Name = "groupFilter";
			resources.ApplyResources(this.groupFilter, "groupFilter");
			// 
			// AvgPositionListPanel
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "AvgPositionListPanel";
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
