using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Docking.Split;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Panels.HeatMap.Views;
using BRIRETO.Clients.WinForms.Properties;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap
{
    partial class HeatMapPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        private GroupBox gbVolatile;
        private GroupBox gbInRange;
        private ActionGroup groupContracts;
        private Action actAddContract;
        private Action actRemoveContract;
        private Action actManageDefault;
        private VSplit splitPanel;
        private ActionGroup groupAlerts;
        private Action actDismissAllAlerts;
        private Action actDismissAlert;
        private Action actAddToQuotes;
        private SymbolContext symbolContext;
        private ActionGroup groupGeneral;
        private Action actConfiguration;
        internal VolatileViewPanel hmpVolatile;
        internal InRangeViewPanel hmpInRange;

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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeatMapPanel));
            this.gbVolatile = new System.Windows.Forms.GroupBox();
            this.hmpVolatile = new BRIRETO.Clients.WinForms.Panels.HeatMap.VolatileViewPanel();
            this.gbInRange = new System.Windows.Forms.GroupBox();
            this.hmpInRange = new BRIRETO.Clients.WinForms.Panels.HeatMap.InRangeViewPanel();
            this.groupContracts = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actAddContract = new BRIRETO.WinForms.ActionList.Action();
            this.actRemoveContract = new BRIRETO.WinForms.ActionList.Action();
            this.actManageDefault = new BRIRETO.WinForms.ActionList.Action();
            this.actAddToQuotes = new BRIRETO.WinForms.ActionList.Action();
            this.splitPanel = new BRIRETO.WinForms.Docking.Split.VSplit();
            this.groupAlerts = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actDismissAlert = new BRIRETO.WinForms.ActionList.Action();
            this.actDismissAllAlerts = new BRIRETO.WinForms.ActionList.Action();
            this.symbolContext = new BRIRETO.Clients.WinForms.Controls.SymbolContext(this.components);
            this.groupGeneral = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actConfiguration = new BRIRETO.WinForms.ActionList.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.gbVolatile.SuspendLayout();
            this.gbInRange.SuspendLayout();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupContracts);
            this.actionList.ActionGroups.Add(this.groupAlerts);
            this.actionList.ActionGroups.Add(this.groupGeneral);
            // 
            // gbVolatile
            // 
            this.gbVolatile.Controls.Add(this.hmpVolatile);
            resources.ApplyResources(this.gbVolatile, "gbVolatile");
            this.gbVolatile.Name = "gbVolatile";
            this.gbVolatile.TabStop = false;
            // 
            // hmpVolatile
            // 
            this.hmpVolatile.AllowTabHeaderRename = false;
            resources.ApplyResources(this.hmpVolatile, "hmpVolatile");
            this.hmpVolatile.HeaderText = "Volatile";
            this.hmpVolatile.Name = "hmpVolatile";
            this.hmpVolatile.TabHeader = "Volatile";
            // 
            // gbInRange
            // 
            this.gbInRange.Controls.Add(this.hmpInRange);
            resources.ApplyResources(this.gbInRange, "gbInRange");
            this.gbInRange.Name = "gbInRange";
            this.gbInRange.TabStop = false;
            // 
            // hmpInRange
            // 
            this.hmpInRange.AllowTabHeaderRename = false;
            resources.ApplyResources(this.hmpInRange, "hmpInRange");
            this.hmpInRange.HeaderText = "In Range";
            this.hmpInRange.Name = "hmpInRange";
            this.hmpInRange.TabHeader = "In Range";
            // 
            // groupContracts
            // 
            this.groupContracts.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actAddContract,
            this.actRemoveContract,
            this.actManageDefault,
            this.actAddToQuotes});
            this.groupContracts.Name = "groupContracts";
            resources.ApplyResources(this.groupContracts, "groupContracts");
            // 
            // actAddContract
            // 
            this.actAddContract.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Add;
            this.actAddContract.IntroductionDate = new System.DateTime(2018, 8, 13, 11, 56, 38, 478);
            this.actAddContract.Name = "actAddContract";
            this.actAddContract.Shortcut = System.Windows.Forms.Keys.Insert;
            resources.ApplyResources(this.actAddContract, "actAddContract");
            this.actAddContract.Click += new System.EventHandler(this.actAddContract_Click);
            // 
            // actRemoveContract
            // 
            this.actRemoveContract.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Remove;
            this.actRemoveContract.IntroductionDate = new System.DateTime(2018, 8, 13, 11, 56, 39, 393);
            this.actRemoveContract.Name = "actRemoveContract";
            this.actRemoveContract.Shortcut = System.Windows.Forms.Keys.Delete;
            resources.ApplyResources(this.actRemoveContract, "actRemoveContract");
            this.actRemoveContract.Click += new System.EventHandler(this.actRemoveContract_Click);
            // 
            // actManageDefault
            // 
            this.actManageDefault.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Edit;
            this.actManageDefault.IntroductionDate = new System.DateTime(2018, 8, 13, 11, 56, 39, 865);
            this.actManageDefault.Name = "actManageDefault";
            this.actManageDefault.Shortcut = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.D | System.Windows.Forms.Keys.Control)));
            resources.ApplyResources(this.actManageDefault, "actManageDefault");
            this.actManageDefault.Click += new System.EventHandler(this.actManageDefault_Click);
            // 
            // actAddToQuotes
            // 
            this.actAddToQuotes.IntroductionDate = new System.DateTime(2018, 8, 19, 0, 1, 7, 950);
            this.actAddToQuotes.Name = "actAddToQuotes";
            resources.ApplyResources(this.actAddToQuotes, "actAddToQuotes");
            this.actAddToQuotes.Click += new System.EventHandler(this.actAddToQuotes_Click);
            // 
            // splitPanel
            // 
            resources.ApplyResources(this.splitPanel, "splitPanel");
            this.splitPanel.Name = "splitPanel";
            this.splitPanel.One = this.gbVolatile;
            this.splitPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitPanel.Ratio = 0.5D;
            this.splitPanel.Two = this.gbInRange;
            // 
            // groupAlerts
            // 
            this.groupAlerts.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actDismissAlert,
            this.actDismissAllAlerts});
            this.groupAlerts.Name = "groupAlerts";
            resources.ApplyResources(this.groupAlerts, "groupAlerts");
            // 
            // actDismissAlert
            // 
            this.actDismissAlert.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Thumbs_Up;
            this.actDismissAlert.IntroductionDate = new System.DateTime(2018, 8, 16, 16, 23, 58, 221);
            this.actDismissAlert.Name = "actDismissAlert";
            resources.ApplyResources(this.actDismissAlert, "actDismissAlert");
            this.actDismissAlert.Click += new System.EventHandler(this.actDismissAlert_Click);
            // 
            // actDismissAllAlerts
            // 
            this.actDismissAllAlerts.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Alerts_disable;
            this.actDismissAllAlerts.IntroductionDate = new System.DateTime(2018, 8, 16, 16, 12, 14, 642);
            this.actDismissAllAlerts.Name = "actDismissAllAlerts";
            resources.ApplyResources(this.actDismissAllAlerts, "actDismissAllAlerts");
            this.actDismissAllAlerts.Click += new System.EventHandler(this.actDismissAllAlerts_Click);
            // 
            // groupGeneral
            // 
            this.groupGeneral.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actConfiguration});
            this.groupGeneral.Name = "groupGeneral";
            resources.ApplyResources(this.groupGeneral, "groupGeneral");
            // 
            // actConfiguration
            // 
            this.actConfiguration.Image = global::BRIRETO.Clients.WinForms.Properties.Resources.Config;
            this.actConfiguration.IntroductionDate = new System.DateTime(2018, 8, 21, 11, 39, 10, 606);
            this.actConfiguration.Name = "actConfiguration";
            resources.ApplyResources(this.actConfiguration, "actConfiguration");
            this.actConfiguration.Click += new System.EventHandler(this.actConfiguration_Click);
            // 
            // HeatMapPanel
            // 
            this.AllowDrop = true;
            this.AllowTabHeaderRename = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitPanel);
            this.Name = "HeatMapPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.gbVolatile.ResumeLayout(false);
            this.gbInRange.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
