namespace BRIRETO.Clients.Charts.Custom.Strategy.UI
{
    partial class StrategyOrdersPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BRIRETO.Clients.Charts.Custom.Strategy.UI.StrategyOrdersPanel));
            this.groupStrategyOrders = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actShowOrderTicket = new BRIRETO.WinForms.ActionList.Action();
            this.actShowChart = new BRIRETO.WinForms.ActionList.Action();
            this.actSyncWithChart = new BRIRETO.WinForms.ActionList.Action();
            this.actShowStrategyCode = new BRIRETO.WinForms.ActionList.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // ListView
            // 
            resources.ApplyResources(this.ListView, "ListView");
            this.ListView.SelectedIndexChanged += new System.EventHandler(this._ListView_SelectedIndexChanged);
            this.ListView.DoubleClick += new System.EventHandler(this._ListView_DoubleClick);
            // 
            // groupStrategyOrders
            // 
            this.groupStrategyOrders.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actShowOrderTicket,
            this.actShowChart,
            this.actSyncWithChart,
            this.actShowStrategyCode});
            this.groupStrategyOrders.Name = "groupStrategyOrders";
            resources.ApplyResources(this.groupStrategyOrders, "groupStrategyOrders");
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupStrategyOrders);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // actShowOrderTicket
            // 
            this.actShowOrderTicket.Image = ((System.Drawing.Image)(resources.GetObject("actShowOrderTicket.Image")));
            this.actShowOrderTicket.IntroductionDate = new System.DateTime(2008, 4, 15, 10, 11, 21, 953);
            this.actShowOrderTicket.Name = "actShowOrderTicket";
            resources.ApplyResources(this.actShowOrderTicket, "actShowOrderTicket");
            this.actShowOrderTicket.Click += new System.EventHandler(this.actShowOrderTicket_Click);
            // 
            // actShowChart
            // 
            this.actShowChart.Image = ((System.Drawing.Image)(resources.GetObject("actShowChart.Image")));
            this.actShowChart.IntroductionDate = new System.DateTime(2008, 4, 15, 10, 14, 8, 671);
            this.actShowChart.Name = "actShowChart";
            resources.ApplyResources(this.actShowChart, "actShowChart");
            this.actShowChart.Click += new System.EventHandler(this.actShowChart_Click);
            // 
            // actSyncWithChart
            // 
            this.actSyncWithChart.IntroductionDate = new System.DateTime(2008, 4, 15, 10, 13, 2, 453);
            this.actSyncWithChart.Name = "actSyncWithChart";
            resources.ApplyResources(this.actSyncWithChart, "actSyncWithChart");
            this.actSyncWithChart.Click += new System.EventHandler(this.actSyncWithChart_Click);
            // 
            // actShowStrategyCode
            // 
            this.actShowStrategyCode.Image = ((System.Drawing.Image)(resources.GetObject("actShowStrategyCode.Image")));
            this.actShowStrategyCode.IntroductionDate = new System.DateTime(2008, 4, 15, 10, 12, 30, 875);
            this.actShowStrategyCode.Name = "actShowStrategyCode";
            resources.ApplyResources(this.actShowStrategyCode, "actShowStrategyCode");
            this.actShowStrategyCode.Click += new System.EventHandler(this.actShowStrategyCode_Click);
            // 
            // StrategyOrdersPanel
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "StrategyOrdersPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private BRIRETO.WinForms.ActionList.ActionGroup groupStrategyOrders;
        private BRIRETO.WinForms.ActionList.Action actShowOrderTicket;
        private BRIRETO.WinForms.ActionList.Action actShowStrategyCode;
        private BRIRETO.WinForms.ActionList.Action actShowChart;
        private BRIRETO.WinForms.ActionList.Action actSyncWithChart;
    }
}
