/*
 * Shows a panel with daily OHLC bars and today's activity for one futures contract chosen in the
 * embedded selector. Showing the panel attaches handlers for price and bar events and subscribes
 * for the current contract; hiding it cancels the price subscription and detaches those handlers.
 * A contract change clears the list and calls Resubscribe, which replaces the price subscription
 * and requests one-day bars ending at the last completed session. Bar batches whose subscription
 * ID matches _barSubscription are appended to _historyBars and reloaded into the list, sorted by
 * date with the newest first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtListView;
// ReSharper disable InconsistentNaming

namespace BRIRETO.Clients.WinForms.Panels
{
    [BusinessPanel("Daily OHLC History", MultipleMode = MultipleMode.Multiple)]
    public class HistoricalQuotesDialog : SymbolPersistentPanel
    {
        /// <summary>
        /// This counts calendar days before the stop date, not trading sessions.
        /// </summary>
        private const int HistoryIntervalDays = 60;
        private Api.Subscriptions.Bars.IBarSubscription _barSubscription;
        private Api.Subscriptions.Price.IPriceSubscription _priceSubscription;
        private List<BRIRETO.Api.Subscriptions.Bars.Bar> _historyBars;
        private IContract _subscribedContract;
        private System.ComponentModel.Container components = null;
        private GroupBox groupBox1;
        private HistoricalPricesListView lvHistoricalPrices;
        private TodaysActivity todaysActivity;

        public HistoricalQuotesDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            todaysActivity.ContractSelector.ContractKindFilter = new[] { ContractKind.Future };
        }

        private Api.ITalriTia Client { get { return Classes.Global.Global.Client; } }

        [XmlSerializable]
        public bool LinkedToQuotes
        {
            get { return todaysActivity.LinkToQuotes; }
            set { todaysActivity.LinkToQuotes = value; }
        }

        public new static void Execute(IContract contract)
        {
            Execute<HistoricalQuotesDialog>(contract);
        }

        protected override void OnShow()
        {
            base.OnShow();

            // The handlers are attached before Resubscribe so that the first responses to the new
            // subscriptions can reach them.
            Client.Subscriptions.Price.PriceChanged += TalriTia_OnPriceChanged;
            Client.Subscriptions.Bars.BarsReceived += TalriTia_OnBarsReceived;

            Resubscribe();
        }

        protected override void OnHide()
        {
            Unsubscribe();

            Client.Subscriptions.Price.PriceChanged -= TalriTia_OnPriceChanged;
            Client.Subscriptions.Bars.BarsReceived -= TalriTia_OnBarsReceived;

            base.OnHide();
        }

        protected override void OnContractResolved(IContract contract)
        {
            todaysActivity.Contract = contract;
        }

        private void TalriTia_OnPriceChanged(ITalriTia client, Api.Contracts.PriceChangedEventArgs e)
        {
            if (e.Contract.ID == _subscribedContract?.ID)
                todaysActivity.UpdateBar();
        }

        private void TalriTia_OnBarsReceived(ITalriTia client, Api.Subscriptions.Bars.BarsReceivedEventArgs e)
        {
            if (e.Subscription.ID == _barSubscription?.ID)
            {
                // Batches accumulate in _historyBars, and the whole history is reloaded into the
                // list on each event.
                _historyBars.AddRange(e.Bars);

                // This is set before Load so that BarsView's PriceFormatter has a contract when
                // the prices are formatted.
                lvHistoricalPrices.ColumnView.Contract = _subscribedContract;
                lvHistoricalPrices.List.Load(_historyBars);
                lvHistoricalPrices.SortColumn = @"Date";
                lvHistoricalPrices.Sorting = SortOrder.Descending;
            }
        }

        private void todaysActivity_SelectedContractChanged(object sender, EventArgs e)
        {
            try
            {
                var contract = todaysActivity.Contract;

                // This also returns when both are null, so selecting nothing again has no effect.
                if (contract?.ID == _subscribedContract?.ID)
                    return;

                lvHistoricalPrices.List.Clear();

                Resubscribe();

                // A null _subscribedContract after Resubscribe means no contract is selected;
                // clearing _barSubscription makes any later bar batch fail the ID check.
                if (_subscribedContract != null)
                    SetStoringContract(contract);
                else
                    _barSubscription = null;

                HeaderText = contract != null ? Resources.Localize("Daily OHLC History for {0}", contract.Symbol) : Resources.Localize("Daily OHLC History");
            }
            catch
            {
                // Exceptions are swallowed only while the panel is disposing or already disposed;
                // otherwise they propagate.
                if (!IsDisposed && !Disposing)
                    throw;
            }
        }

        private void Unsubscribe()
        {
            // Nothing is subscribed here, so _priceSubscription may not be set.
            if (_subscribedContract == null)
                return;

            _priceSubscription.Unsubscribe();
            _subscribedContract = null;
        }

        private void Resubscribe()
        {
            if (todaysActivity.Contract?.ID == _subscribedContract?.ID)
                return;

            Unsubscribe();

            _subscribedContract = todaysActivity.Contract;

            if (_subscribedContract == null)
                return;

            _historyBars = new List<BRIRETO.Api.Subscriptions.Bars.Bar>();

            // The stop time falls today at the contract's StopTime. For example, with StopTime
            // 16:00 and the time now 10:00, the result is yesterday at 16:00, because today's
            // session has not ended.
            var stopDate = DateTime.Today + _subscribedContract.StopTime;

            if (DateTime.Now < stopDate)
                stopDate = stopDate.AddDays(-1);

            // This requests one-day bars from stopDate minus HistoryIntervalDays up to stopDate
            // converted to UTC.
            _barSubscription = Client.Subscriptions.Bars.Subscribe(_subscribedContract.ID, Client.Subscriptions.Bars.Duration.Create(stopDate.AddDays(-HistoryIntervalDays), stopDate.ToUniversalTime()), Client.Subscriptions.Bars.Description.CreateDays(1));
            _priceSubscription = Client.Subscriptions.Price.Subscribe(_subscribedContract.ID);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The designer sets SortColumn to "Bar"; each bar batch later switches the sort to Date,
        /// descending.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof(HistoricalQuotesDialog));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lvHistoricalPrices = new HistoricalPricesListView();
            this.todaysActivity = new BRIRETO.Clients.WinForms.Controls.TodaysActivity();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources (this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.lvHistoricalPrices);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // lvHistoricalPrices
            // 
            this.lvHistoricalPrices.AllowColumnReorder = true;
            resources.ApplyResources (this.lvHistoricalPrices, "lvHistoricalPrices");
            this.lvHistoricalPrices.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
            this.lvHistoricalPrices.FullRowSelect = true;
            this.lvHistoricalPrices.Name = "lvHistoricalPrices";
            this.lvHistoricalPrices.SelectedObject = null;
            this.lvHistoricalPrices.SortColumn = "Bar";
            this.lvHistoricalPrices.SortReverse = true;
            this.lvHistoricalPrices.UseCompatibleStateImageBehavior = false;
            this.lvHistoricalPrices.View = System.Windows.Forms.View.Details;
            this.lvHistoricalPrices.VirtualMode = true;
            // 
            // todaysActivity
            // 
            resources.ApplyResources (this.todaysActivity, "todaysActivity");
            this.todaysActivity.Contract = null;
            this.todaysActivity.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
            this.todaysActivity.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 7.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.todaysActivity.LinkToQuotes = false;
            this.todaysActivity.MinimumSize = new System.Drawing.Size(225, 49);
            this.todaysActivity.Name = "todaysActivity";
            this.todaysActivity.SelectorVisible = true;
            this.todaysActivity.ShowOptionChainButton = true;
            this.todaysActivity.SpaceWidth = 10;
            this.todaysActivity.StorageName = null;
            this.todaysActivity.ValuesFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.todaysActivity.WrapPrices = false;
            this.todaysActivity.SelectedContractChanged += new System.EventHandler(this.todaysActivity_SelectedContractChanged);
            // 
            // HistoricalQuotesDialog
            // 
            resources.ApplyResources (this, "$this");
            this.Controls.Add(this.todaysActivity);
            this.Controls.Add(this.groupBox1);
            this.MinimumSize = new System.Drawing.Size(276, 189);
            this.Name = "HistoricalQuotesDialog";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
