using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Panels
{
	partial class PriceAlertsManagerPanel
	{
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PriceAlertsManagerPanel));
            this.lvAlerts = new PriceAlertListView();
            this.actionGroup = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actAdd = new BRIRETO.WinForms.ActionList.Action();
            this.actEdit = new BRIRETO.WinForms.ActionList.Action();
            this.actRemove = new BRIRETO.WinForms.ActionList.Action();
            this.actRemoveAll = new BRIRETO.WinForms.ActionList.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.actionGroup);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // lvAlerts
            // 
            this.lvAlerts.AllowColumnReorder = true;
            this.lvAlerts.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            resources.ApplyResources(this.lvAlerts, "lvAlerts");
            this.lvAlerts.FullRowSelect = true;
            this.lvAlerts.HideSelection = false;
            this.lvAlerts.Name = "lvAlerts";
            this.lvAlerts.SelectedObject = null;
            this.lvAlerts.SortColumn = "PriceAlert";
            this.lvAlerts.SortReverse = false;
            this.lvAlerts.UseCompatibleStateImageBehavior = false;
            this.lvAlerts.View = System.Windows.Forms.View.Details;
            this.lvAlerts.VirtualMode = true;
            this.lvAlerts.DoubleClick += new System.EventHandler(this.lvAlerts_DoubleClick);
            // 
            // actionGroup
            // 
            this.actionGroup.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actAdd,
            this.actEdit,
            this.actRemove,
            this.actRemoveAll});
            this.actionGroup.Name = "actionGroup";
            resources.ApplyResources(this.actionGroup, "actionGroup");
            // 
            // actAdd
            // 
            this.actAdd.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Add;
            this.actAdd.IntroductionDate = new System.DateTime(2008, 11, 23, 11, 51, 2, 593);
            this.actAdd.Name = "actAdd";
            resources.ApplyResources(this.actAdd, "actAdd");
            this.actAdd.Click += new System.EventHandler(this.actAdd_Click);
            // 
            // actEdit
            // 
            this.actEdit.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Edit;
            this.actEdit.IntroductionDate = new System.DateTime(2008, 11, 23, 11, 51, 3, 843);
            this.actEdit.Name = "actEdit";
            resources.ApplyResources(this.actEdit, "actEdit");
            this.actEdit.Click += new System.EventHandler(this.actEdit_Click);
            // 
            // actRemove
            // 
            this.actRemove.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Remove;
            this.actRemove.IntroductionDate = new System.DateTime(2008, 11, 23, 11, 51, 4, 343);
            this.actRemove.Name = "actRemove";
            resources.ApplyResources(this.actRemove, "actRemove");
            this.actRemove.Click += new System.EventHandler(this.actRemove_Click);
            // 
            // actRemoveAll
            // 
            this.actRemoveAll.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.remove_all;
            this.actRemoveAll.IntroductionDate = new System.DateTime(2008, 11, 23, 11, 51, 5, 62);
            this.actRemoveAll.Name = "actRemoveAll";
            resources.ApplyResources(this.actRemoveAll, "actRemoveAll");
            this.actRemoveAll.Click += new System.EventHandler(this.actRemoveAll_Click);
            // 
            // PriceAlertsManagerPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lvAlerts);
            this.MinimumSize = new System.Drawing.Size(303, 232);
            this.Name = "PriceAlertsManagerPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private PriceAlertListView lvAlerts;
        private ActionGroup actionGroup;
        private Action actAdd;
        private Action actEdit;
        private Action actRemove;
        private Action actRemoveAll;
	}
}
