using System;
using System.ComponentModel;

namespace BRIRETO.Clients.Charts.Custom.Logs
{
	partial class OutputPanel
	{
		private IContainer components;
		private BRIRETO.WinForms.ActionList.Action actClear;
		private BRIRETO.WinForms.ActionList.ActionGroup groupOperations;
		private BRIRETO.WinForms.ActionList.Action actClearContent;
		private BRIRETO.WinForms.ActionList.Action actChangeTimeZone;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(OutputPanel));
			this.actClear = new BRIRETO.WinForms.ActionList.Action();
			this.groupOperations = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actClearContent = new BRIRETO.WinForms.ActionList.Action();
			this.actChangeTimeZone = new BRIRETO.WinForms.ActionList.Action();
			((ISupportInitialize)this.actionList).BeginInit();
			this.SuspendLayout();
			// 
			// ListView
			// 
			resources.ApplyResources(this.ListView, "ListView");
			this.ListView.DoubleClick += new EventHandler(this._ListView_DoubleClick);
			// 
			// actColumnSetup
			// 
			this.actColumnSetup.IntroductionDate = new DateTime(2015, 6, 17, 10, 44, 43, 892);
			// 
			// groupGeneral
			// 
			this.groupGeneral.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] { this.actChangeTimeZone });
			// 
			// actionList
			// 
			this.actionList.ActionGroups.Add(this.groupOperations);
			this.actionList.Update += new EventHandler(this.actionList_Update);
			// 
			// actClear
			// 
			this.actClear.IntroductionDate = new DateTime(2015, 6, 17, 10, 44, 43, 936);
			this.actClear.Name = "actClear";
			resources.ApplyResources(this.actClear, "actClear");
			this.actClear.Click += new EventHandler(this.actClear_Click);
			// 
			// groupOperations
			// 
			this.groupOperations.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] { this.actClearContent });
			this.groupOperations.Name = "groupOperations";
			resources.ApplyResources(this.groupOperations, "groupOperations");
			// 
			// actClearContent
			// 
			this.actClearContent.IntroductionDate = new DateTime(2015, 6, 17, 10, 44, 43, 940);
			this.actClearContent.Name = "actClearContent";
			resources.ApplyResources(this.actClearContent, "actClearContent");
			this.actClearContent.Click += new EventHandler(this.actClear_Click);
			// 
			// actChangeTimeZone
			// 
			this.actChangeTimeZone.HasCases = true;
			this.actChangeTimeZone.Image = global::BRIRETO.Clients.Charts.Properties.Resources.Symbol_Clock;
			this.actChangeTimeZone.IntroductionDate = new DateTime(2015, 6, 16, 15, 20, 42, 159);
			this.actChangeTimeZone.Name = "actChangeTimeZone";
			resources.ApplyResources(this.actChangeTimeZone, "actChangeTimeZone");
			this.actChangeTimeZone.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actChangeTimeZone_CaseClick);
			// 
			// OutputPanel
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "OutputPanel";
			((ISupportInitialize)this.actionList).EndInit();
			this.ResumeLayout(false);
		}
	}
}
