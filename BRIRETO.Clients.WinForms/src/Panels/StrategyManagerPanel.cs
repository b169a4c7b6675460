/*
 * A dockable panel that lists strategies and offers two actions on the selection: stop every
 * selected strategy, or open an orders panel for the selected strategy. actionList_Update
 * recomputes whether each action is enabled from the client's aggregate connection state and the
 * current selection, so clicks only arrive while connected. The panel is declared with
 * MultipleMode.Single, and StrategyManagerPanelAttribute governs its accessibility.
 */
using System.ComponentModel;
using BRIRETO.WinForms.Docking;

namespace BRIRETO.Clients.WinForms.Panels
{
    using Classes.Global;
    using global::BRIRETO.Api;
    
    [BusinessPanel("Strategy Manager", MultipleMode = MultipleMode.Single)]
    [StrategyManagerPanel]
    public class StrategyManagerPanel : QuickViewPanel<Views.Strategy.StrategyManagerListView>
    {
        private ITalriTia Client => Global.Client;

        public StrategyManagerPanel()
        {
            InitializeComponent();
        }

        private void actShowOrders_Click(object sender, System.EventArgs e)
        {
            // SelectedObject is non-null here because actionList_Update enables this action only
            // when a selection exists.
            var panel = new StrategyOrderListPanel(ListView.SelectedObject);
            ViewManager.Manager.Activate(panel, true);
        }

        private void actStop_Click(object sender, System.EventArgs e)
        {
            // Issues one Stop call per selected strategy, keyed by its ID.
            foreach(var strategy in ListView.SelectedObjects)
            {
                Client.Strategies.Stop(strategy.ID);
            }
        }
        
        private void actionList_Update(object sender, System.EventArgs e)
        {
            // Stop accepts any non-empty selection, while Show Orders needs a SelectedObject.
            actStop.Enabled = Client.Connection.Aggregate.IsConnected && ListView.SelectedObjects.Count > 0;

            actShowOrders.Enabled = Client.Connection.Aggregate.IsConnected && ListView.SelectedObject != null;
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.grpStrategy = new global::BRIRETO.WinForms.ActionList.ActionGroup();
            this.actStop = new global::BRIRETO.WinForms.ActionList.Action();
            this.actShowOrders = new global::BRIRETO.WinForms.ActionList.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // ListView
            // 
            this.ListView.Size = new System.Drawing.Size(176, 95);
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.grpStrategy);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // grpStrategy
            // 
            this.grpStrategy.Actions.AddRange(new global::BRIRETO.WinForms.ActionList.Action[] {
            this.actStop,
            this.actShowOrders});
            this.grpStrategy.Name = "grpStrategy";
            this.grpStrategy.Text = "Strategy";
            // 
            // actStop
            // 
            this.actStop.IntroductionDate = new System.DateTime(2013, 2, 26, 10, 28, 20, 863);
            this.actStop.Name = "actStop";
            this.actStop.Text = "Stop";
            this.actStop.Click += new System.EventHandler(this.actStop_Click);
            // 
            // actShowOrders
            // 
            this.actShowOrders.IntroductionDate = new System.DateTime(2013, 2, 26, 10, 28, 21, 695);
            this.actShowOrders.Name = "actShowOrders";
            this.actShowOrders.Text = "Show Orders";
            this.actShowOrders.Click += new System.EventHandler(this.actShowOrders_Click);
            // 
            // StrategyManagerPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "StrategyManagerPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
        }

        private BRIRETO.WinForms.ActionList.ActionGroup grpStrategy;
        
        private IContainer components;
        
        private BRIRETO.WinForms.ActionList.Action actStop;
        
        private BRIRETO.WinForms.ActionList.Action actShowOrders;
    }
}
