/*
 * An order list panel that shows only orders belonging to one strategy instance, or to every
 * strategy of a given type. The constructors store either the strategy or the type string.
 * CheckOrder matches orders against whichever was stored, and GetOrderFilter wraps it in a cached
 * StrategyOrderFilter. The filter skips items without a strategy before calling CheckOrder. The
 * Stop Strategy action stops the strategy behind each selected order.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using JetBrains.Annotations;

namespace BRIRETO.Clients.WinForms.Panels
{
    using global::BRIRETO.Api;
    using global::BRIRETO.Api.Orders;
    using global::BRIRETO.Api.Strategies;
    using global::BRIRETO.Api.Utils;
    using global::BRIRETO.Filtering;
    using global::BRIRETO.Filtering.Filters;
    using global::BRIRETO.WinForms.ExtList.Columns;
    using global::BRIRETO.WinForms.Docking;
    using Classes.Global;
    using Views.Orders;
    using Views.Views;
    using BRIRETO.WinForms.Classes;

    [BusinessPanel("Strategy Orders", MultipleMode = MultipleMode.Multiple)]
    public class StrategyOrderListPanel : OrderListPanel
    {
        private readonly Strategy _strategy;
        
        private readonly String _type;
        
        private StrategyOrderFilter _filter = null;

        private ITalriTia Client => Global.Client;

        /// <summary>
        /// Type-only form: CheckOrder compares order.Strategy.Type against this string.
        /// </summary>
        public StrategyOrderListPanel([NotNull] String strategyType) :
            this(null, strategyType) {}

        /// <summary>
        /// Instance form: CheckOrder compares strategy IDs.
        /// </summary>
        public StrategyOrderListPanel([NotNull] Strategy strategy) :
            this(strategy, null) {}

        public StrategyOrderListPanel(Strategy strategy, String type)
        {
            _strategy = strategy;
            _type = type;

            InitializeComponent();
            
            // Index 0 makes the strategy column the first column of the inherited order view.
            ListView.ColumnView.InsertColumns
            (
                0,
                new StandardOrderView.StrategyColumn()
            );
        }

        /// <summary>
        /// With a strategy of ID 5 and type "Grid" this gives "#5 Grid"; without a strategy it is
        /// just the type string.
        /// </summary>
        public string StrategyHeader => _strategy == null ? _type : string.Format("#{0} {1}", _strategy.ID, _strategy.Type);

        public override String TabHeader
        {
            get { return Resources.Localize("Strategy orders") + ": " + StrategyHeader; }
            set { base.TabHeader = value; }
        }

        private bool CheckOrder(IOrder order)
        {
            // A stored strategy takes precedence over the type when both are set.
            if(_strategy != null)
                return (ID<StrategyID>)_strategy.ID == order.Strategy.ID;
            if(!string.IsNullOrEmpty(_type))
                return _type == order.Strategy.Type;
            // With neither a strategy nor a non-empty type, no order passes.
            return false;
        }

        protected override Filter<AbstractOrderListItem> GetOrderFilter()
        {
            // Built on first request and reused afterwards, so every call returns the same filter
            // instance.
            return _filter ?? (_filter = new StrategyOrderFilter(CheckOrder));
        }

        private void actStopStrategy_Click(object sender, System.EventArgs e)
        {
            // Two selected orders from the same strategy cause two Stop calls for that strategy
            // ID.
            ListView.SelectedObjects.Select(order => order.Strategy).ForEach(strategy => Client.Strategies.Stop(strategy.ID));
        }

        private IContainer components;

        private void actionList_Update(object sender, System.EventArgs e)
        {
            actStopStrategy.Enabled = Client.Connection.Aggregate.IsConnected && ListView.SelectedObjects.Count > 0;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StrategyOrderListPanel));
            this.grpStrategy = new global::BRIRETO.WinForms.ActionList.ActionGroup();
            this.actStopStrategy = new global::BRIRETO.WinForms.ActionList.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.grpStrategy);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.Images.SetKeyName(0, "Find.png");
            // 
            // grpStrategy
            // 
            this.grpStrategy.Actions.AddRange(new global::BRIRETO.WinForms.ActionList.Action[] {
            this.actStopStrategy});
            this.grpStrategy.Name = "grpStrategy";
            this.grpStrategy.Text = "Strategy";
            // 
            // actStopStrategy
            // 
            this.actStopStrategy.IntroductionDate = new System.DateTime(2013, 2, 26, 9, 57, 34, 363);
            this.actStopStrategy.Name = "actStopStrategy";
            this.actStopStrategy.Text = "Stop Strategy";
            this.actStopStrategy.Click += new System.EventHandler(this.actStopStrategy_Click);
            // 
            // StrategyOrderListPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "StrategyOrderListPanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);
        }

        private BRIRETO.WinForms.ActionList.ActionGroup grpStrategy;
        
        private BRIRETO.WinForms.ActionList.Action actStopStrategy;
    }
    
    internal class StrategyOrderFilter : Filter<AbstractOrderListItem>
    {
        private readonly System.Func<IOrder, bool> _strategyChecker;

        public StrategyOrderFilter(System.Func<IOrder, bool> strategyChecker)
        {
            _strategyChecker = strategyChecker;
        }

        public override bool Test(AbstractOrderListItem order)
        {
            // Checking Strategy first keeps CheckOrder from dereferencing a null order.Strategy.
            return order?.Strategy != null && _strategyChecker(order.Order);
        }
    }
}
