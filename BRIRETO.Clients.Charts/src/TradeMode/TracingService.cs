/*
 * Keeps a list of traced orders for one chart, holding working orders on the chart's contract and
 * account or allocation block that are not final and have no sub-orders. While the chart's status
 * is shown it listens to disconnects, order state changes, command updates and data-hub readiness;
 * Reload rebuilds the list, state changes add or remove single orders and a disconnect clears it.
 * Each change ends in RaiseChanged, which refreshes the list and fires Changed. Dispose detaches
 * the chart handler and unhooks the client events.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.Charts.TradeMode
{
    public class TracingService : IDisposable
	{
		public readonly TracedOrderList OrderList = new TracedOrderList();
        public bool Enabled = true;
        internal readonly TradingChartConfig Config;
        internal ChartPanel Chart;

        public TracingService(ChartPanel chart)
        {
            Chart = chart;
            Config = Profile.Extension.Get<TradingChartConfig>(null);
            // Hooks at once only when status is already shown; later toggles go through
            // Chart_ShowStatusChanged.
            if (chart.ShowStatus == true) Hook();
            chart.ShowStatusChanged += Chart_ShowStatusChanged;
        }
        void Chart_ShowStatusChanged(object sender, EventArgs e)
        { 
            if (Chart.ShowStatus == true)
            {
                Hook();
            }
            else
            {
                Unhook();
            }
        }
        void Hook()
        {
            Client.Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;
            Client.Orders.OrderStateChanged += TalriTia_OnOrderStateChanged;
            Client.Orders.CommandUpdated += TalriTia_OnCommandUpdated;
            DataHub.Instance.ReadyToUse += DataHub_ReadyToUse;
        }
        void Unhook()
        {
            Client.Connection.Aggregate.Disconnected -= TalriTia_OnDisconnected;
            Client.Orders.OrderStateChanged -= TalriTia_OnOrderStateChanged;
            Client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
            DataHub.Instance.ReadyToUse -= DataHub_ReadyToUse;
        }
        public event EventHandler Changed;
        internal void RaiseChanged()
        {
            OrderList.RaiseListChanged();
            Changed?.Invoke(this, EventArgs.Empty);
        }
        /// <summary>
        /// Refreshes a single row only when the order is still in the list, but fires Changed in
        /// every case.
        /// </summary>
        internal void RaiseChanged(TracedOrder order)
        {
            if (OrderList.IndexOf(order) > -1)
            {
                OrderList.Changed(order);
            }
            Changed?.Invoke(this, EventArgs.Empty);
        }
        bool Filter(IOrder order)
        {
            // Accepts an order only when the chart has an account or block, the contract matches
            // the chart's master contract and the ID is a working one; an order in an allocation
            // block is matched by block name, otherwise by account spec, both against
            // Chart.AccountOrBlock.Spec.
            return (Chart.AccountOrBlock != null && order.Contract.ID == Contract?.ID && order.ID.IsWorkingID && (order.AllocationBlock != null ? order.AllocationBlock.Name == Chart.AccountOrBlock.Spec : order.Account.Spec == Chart.AccountOrBlock.Spec));
        }
        void TalriTia_OnCommandUpdated(ITalriTia a, CommandUpdatedEventArgs e)
        {
            if (!Filter(e.Order))
                return;

            var index = OrderList.IndexOf(e.Order);
            if (index <= -1)
                return;

            // Only a Modify command rolls back the traced order's pending modify; other command
            // types just refresh the list.
            if (e.Command.Type == CommandType.Modify)
                OrderList[index].RollbackModify();

            RaiseChanged();
        }
        void TalriTia_OnOrderStateChanged(ITalriTia __, OrderStateChangedEventArgs e)
        {
            OnOrderStateChanged(e.Order);
        }
        void OnOrderStateChanged(IOrder order)
        {
            if (!Filter(order)) return;

            var index = OrderList.IndexOf(order);

            // Removes a listed order that became final or gained sub-orders and adds a newly
            // visible one once; an order already listed and still visible is only refreshed.
            if (!IsOrderVisible(order))
            {
                if (index == -1)
                    return;
                OrderList.RemoveAt(index);
            }
            else
            {
                if (index == -1)
                    OrderList.Add(new TracedOrder(this, order));
            }

            RaiseChanged();
        }
        void TalriTia_OnDisconnected(ITalriTia a, BRIRETO.Api.Connection.DisconnectedEventArgs __)
        {
            OrderList.Clear();
            RaiseChanged();
        }
        void DataHub_ReadyToUse(ContractInfo ci)
        {
            // Reloads only when data for the chart's own contract becomes ready.
            if (ci.Contract.ID == Contract?.ID)
            {
                Reload();
            }
        }
        public void Reload()
        {
            OrderList.Clear();

            IEnumerable<IOrder> orders = Client.Orders.Get();
            orders = orders.Where(order => Filter(order) && IsOrderVisible(order));

            foreach (var order in orders)
            { 
                OrderList.Add(new TracedOrder(this, order));
            }

            RaiseChanged();
        }
		public void Add(System.Collections.Generic.IEnumerable<TracedOrder> OrderGroup)
		{
			foreach (var item in OrderGroup)
			{
				item.Expression.Reset();
				OrderList.Add(item);
			}

			RaiseChanged();
		}

		public void TracePrices()
		{
            if (!Enabled) return;

			OrderList.CleanNonWorking();

			// Iterates over a copy so the loop is not affected if the list changes during
			// TracePrice.
			foreach (var item in new List<TracedOrder>(OrderList))
                item.TracePrice(Profile);
        }
		
		public IContract Contract
		{
			get { return (Profile?.MasterSeries?.ContractInfo as ContractInfo)?.Contract; }
		}
		internal ChartProfile Profile
		{
			get { return Chart?.Profile; }
		}
		private ITalriTia Client
		{
			get { return Global.Client; }
		}
        public void Dispose()
        {
            Chart.ShowStatusChanged -= Chart_ShowStatusChanged;
            Unhook();
        }
		internal void Stop()
		{
			OrderList.Clear();
		}
		private bool IsOrderVisible(IOrder o)
		{
			// Example: a working order with an empty sub-order list is visible; one with two
			// sub-orders is not.
			return (!o.IsFinalState && (o.SubOrders == null || o.SubOrders.Count == 0));
		}
	}


}
