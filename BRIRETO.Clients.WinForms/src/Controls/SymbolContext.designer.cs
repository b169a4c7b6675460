using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using BRIRETO.WinForms.ActionList;

using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Collections;

using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Clients.WinForms.Panels.OrderTicket;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using Global = BRIRETO.Clients.WinForms.Classes.Global.Global;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class SymbolContext : Component
    {
        #region Designer Stuff
        private IContainer components;
        private ToolStripMenuItem toolStripMenuItemOptionChain;
        private ToolStripMenuItem toolStripMenuItemHistQuotes;
        private ToolStripMenuItem toolStripMenuItemTimeAndSales;
        private ToolStripMenuItem toolStripMenuItemDOM;
        private ToolStripMenuItem toolStripMenuItemBuy;
        private ToolStripMenuItem toolStripMenuItemSell;
        private ContextMenuStrip contextMenuStrip;

        public SymbolContext()
        {
            InitializeComponent();
        }
        public SymbolContext(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

		public ContextMenuStrip ContextMenuStrip { get { return contextMenuStrip; } }
        public ActionList ActionList { get { return actionList; } }

        #region Component Designer generated code
        public ActionList actionList;
        public ActionGroup actionGroup;
        public Action actHistQuotes;
        public Action actOptionChain;
        public Action actDOM;
        public Action actSide1;
        public Action actSide2;
        public Action actChart;
        public Action actTickStream;
        private ToolStripMenuItem toolStripMenuItemDealWidget;
        #endregion

        readonly static private string[] _BaseContracts = new[]
                                                              {
                                                                  "EUR/USD",
                                                                  "EUR/USD FWD"
                                                              };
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
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SymbolContext));
            toolStripMenuItemOptionChain = new ToolStripMenuItem();
            toolStripMenuItemHistQuotes = new ToolStripMenuItem();
            toolStripMenuItemTimeAndSales = new ToolStripMenuItem();
            toolStripMenuItemDOM = new ToolStripMenuItem();
            toolStripMenuItemBuy = new ToolStripMenuItem();
            toolStripMenuItemSell = new ToolStripMenuItem();
            contextMenuStrip = new ContextMenuStrip(components);
            toolStripMenuItemDealWidget = new ToolStripMenuItem();
            actionList = new ActionList(components);
            actionGroup = new ActionGroup();
            actHistQuotes = new Action();
            actDOM = new Action();
            actChart = new Action();
            actOptionChain = new Action();
            actSide1 = new Action();
            actSide2 = new Action();
            actTickStream = new Action();
            contextMenuStrip.SuspendLayout();
            ((ISupportInitialize)actionList).BeginInit();
            // 
            // toolStripMenuItemOptionChain
            // 
            actionList.SetAction(toolStripMenuItemOptionChain, "actOptionChain");
            resources.ApplyResources(toolStripMenuItemOptionChain, "toolStripMenuItemOptionChain");
            toolStripMenuItemOptionChain.Name = "toolStripMenuItemOptionChain";
            // 
            // toolStripMenuItemHistQuotes
            // 
            actionList.SetAction(toolStripMenuItemHistQuotes, "actHistQuotes");
            resources.ApplyResources(toolStripMenuItemHistQuotes, "toolStripMenuItemHistQuotes");
            toolStripMenuItemHistQuotes.Name = "toolStripMenuItemHistQuotes";
            // 
            // toolStripMenuItemTimeAndSales
            // 
            resources.ApplyResources(toolStripMenuItemTimeAndSales, "toolStripMenuItemTimeAndSales");
            toolStripMenuItemTimeAndSales.Name = "toolStripMenuItemTimeAndSales";
            // 
            // toolStripMenuItemDOM
            // 
            actionList.SetAction(toolStripMenuItemDOM, "actDOM");
            resources.ApplyResources(toolStripMenuItemDOM, "toolStripMenuItemDOM");
            toolStripMenuItemDOM.Name = "toolStripMenuItemDOM";
            // 
            // toolStripMenuItemBuy
            // 
            toolStripMenuItemBuy.Name = "toolStripMenuItemBuy";
            resources.ApplyResources(toolStripMenuItemBuy, "toolStripMenuItemBuy");
            // 
            // toolStripMenuItemSell
            // 
            toolStripMenuItemSell.Name = "toolStripMenuItemSell";
            resources.ApplyResources(toolStripMenuItemSell, "toolStripMenuItemSell");
            // 
            // contextMenuStrip
            // 
            contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            toolStripMenuItemOptionChain,
            toolStripMenuItemHistQuotes,
            toolStripMenuItemTimeAndSales,
            toolStripMenuItemDOM,
            toolStripMenuItemBuy,
            toolStripMenuItemSell,
            toolStripMenuItemDealWidget});
            contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(contextMenuStrip, "contextMenuStrip");
            // 
            // toolStripMenuItemDealWidget
            // 
            actionList.SetAction(toolStripMenuItemDealWidget, "actDealWidget");
            resources.ApplyResources(toolStripMenuItemDealWidget, "toolStripMenuItemDealWidget");
            toolStripMenuItemDealWidget.Name = "toolStripMenuItemDealWidget";
            // 
            // actionList
            // 
            actionList.ActionGroups.Add(actionGroup);
            actionList.DesignAtRuntime = false;
            actionList.Images = null;
            actionList.UpdateEnabled = true;
            actionList.Update += new EventHandler(actionList_Update);
            // 
            // actionGroup
            // 
            actionGroup.Actions.AddRange(new[] {
            actHistQuotes,
            actDOM,
            actChart,
            actOptionChain,
            actSide1,
            actSide2,
            actTickStream});
            actionGroup.Name = "actionGroup";
            resources.ApplyResources(actionGroup, "actionGroup");
            // 
            // actHistQuotes
            // 
            actHistQuotes.Image = Properties.Resources.HistoricalQuotes;
            actHistQuotes.IntroductionDate = new DateTime(2009, 8, 12, 17, 52, 2, 31);
            actHistQuotes.Name = "actHistQuotes";
            resources.ApplyResources(actHistQuotes, "actHistQuotes");
            actHistQuotes.Click += new EventHandler(actHistQuotes_Click);
            // 
            // actDOM
            // 
            actDOM.Image = Properties.Resources.DOM;
            actDOM.IntroductionDate = new DateTime(2009, 8, 12, 17, 52, 2, 984);
            actDOM.Name = "actDOM";
            resources.ApplyResources(actDOM, "actDOM");
            actDOM.Click += new EventHandler(actDOM_Click);
            // 
            // actChart
            // 
            actChart.Image = Properties.Resources.Chart_Dot;
            actChart.IntroductionDate = new DateTime(2009, 12, 8, 9, 38, 57, 816);
            actChart.Name = "actChart";
            resources.ApplyResources(actChart, "actChart");
            actChart.Click += new EventHandler(actChart_Click);
            // 
            // actOptionChain
            // 
            actOptionChain.Image = Properties.Resources.FindOptionsChain;
            actOptionChain.IntroductionDate = new DateTime(2009, 8, 12, 17, 59, 4, 953);
            actOptionChain.Name = "actOptionChain";
            resources.ApplyResources(actOptionChain, "actOptionChain");
            actOptionChain.Click += new EventHandler(actOptionChain_Click);
            // 
            // actSide1
            // 
            actSide1.IntroductionDate = new DateTime(2009, 12, 8, 8, 58, 49, 176);
            actSide1.Name = "actSide1";
            resources.ApplyResources(actSide1, "actSide1");
            actSide1.Click += new EventHandler(actSide_Click);
            // 
            // actSide2
            // 
            actSide2.IntroductionDate = new DateTime(2009, 12, 8, 8, 59, 6, 582);
            actSide2.Name = "actSide2";
            resources.ApplyResources(actSide2, "actSide2");
            actSide2.Click += new EventHandler(actSide_Click);
            // 
            // actTickStream
            // 
            actTickStream.IntroductionDate = new DateTime(2012, 6, 14, 11, 52, 31, 131);
            actTickStream.Name = "actTickStream";
            resources.ApplyResources(actTickStream, "actTickStream");
            actTickStream.Click += new EventHandler(actTickStream_Click);
            contextMenuStrip.ResumeLayout(false);
            ((ISupportInitialize)actionList).EndInit();
        }
        #endregion

        public event PopulateOrderEventHandler PopulateOrder;
        private ContractContextCallback _getContractCallback = () => null;
        private QuantityContextCallback _getQuantityCallback = () => -1;

        public IContract Contract { get { return _getContractCallback();} }
        public int Qty { get { return _getQuantityCallback(); } }

        private ITalriTia Client { get { return Global.Client; } }

        #region Public Methods	
        public void RegisterContext(ContractContextCallback getContractCallback)
        {
            _getContractCallback = getContractCallback;
        }
        public void RegisterContext(QuantityContextCallback getDomOptionsCallback)
        {
            _getQuantityCallback = getDomOptionsCallback;
        }
        #endregion
        #region Events

        private void actOptionChain_Click(object sender, EventArgs e)
        {
           OptionsChainPanel.CreatePopup(Contract);
        }

        private void actDOM_Click(object sender, EventArgs e)
        {
            DOMPanel.CreatePopup(Contract, Qty);
        }
        
        private void actChart_Click(object sender, EventArgs e)
        {
            ChartStub.CreateChart(Contract);
        }

        private void actHistQuotes_Click(object sender, EventArgs e)
        {
            HistoricalQuotesDialog.Execute(Contract);
        }
        private void actionList_Update(object sender, EventArgs e)
        {
            if (DesignMode) return;
            bool hasContract = _getContractCallback?.Invoke()!=null;
            bool connected = Client.Connection.Aggregate.IsConnected;
            foreach (var action in actionList.Actions.OfType<Action>())
            {
                action.Enabled = hasContract;
            }

            bool hasBase = connected;
            foreach (string baseSymbol in _BaseContracts)
            {
                if (!hasBase) break;
                hasBase &= Client.Contracts.Base.Get(baseSymbol) != null;
            }

            Action[] sides = new[] {actSide1, actSide2};
            string[] sideText = new[] {"Buy", "Sell", "Buy Cover", "Sell Close"};

            if(!hasContract)
            {
                for(int i=0; i<sides.Length; i++)
                {
                    sides[i].Text = sideText[i];
                }
                actSide1.Visible = actSide2.Visible = true;
                return;
            }

            AssetClassConditions.IAssetPolicy policy = AssetClassConditions.GetPolicy(Contract);

            var isUpdatable =Singleton<ContractUpdatableFilter>.Instance.Test(Contract);

            actDOM.Enabled = connected && policy.DOM && isUpdatable;
            actChart.Enabled = connected && ChartStub.ChartsEnabled && isUpdatable;
            actOptionChain.Enabled = connected && (Contract.HasOptions);
            actHistQuotes.Enabled = connected;
            actTickStream.Enabled = connected && isUpdatable;

            var orderSideFormatter = AssetClassConditions.GetPolicy(Contract).OrderSideFormatter;
            int sideIndex = 0;

            foreach (var side in policy.OrderSides)
            {
                sides[sideIndex].Tag = side;
                sides[sideIndex].Text = orderSideFormatter.Format(side) + " " + Contract.Symbol;
                sides[sideIndex].Visible = true;
                sideIndex++;
            }

            for (; sideIndex < sides.Length; sideIndex++ )
            {
                sides[sideIndex].Tag = null;
                sides[sideIndex].Text = sideText[sideIndex];
                sides[sideIndex].Visible = sides[sideIndex].Enabled = false;
            }
        }

        private void actSide_Click(object sender, EventArgs e)
        {
            Action action = sender as Action;
            if (action == null || !action.Visible || action.Tag == null) return;
            if(PopulateOrder != null)
            {
                PopulateOrder(Contract, (BRIRETO.Api.Values.Orders.OrderSide)action.Tag, Qty);
            }else
            {
                Panels.OrderTicket.OrderEntry.PopulateOrder(Contract, (BRIRETO.Api.Values.Orders.OrderSide)action.Tag, Qty);
            }
        }
        
        private void actTickStream_Click(object sender, EventArgs e)
        {
             TickStreamPanel.Execute(Contract);
        }
        #endregion

    }
}
