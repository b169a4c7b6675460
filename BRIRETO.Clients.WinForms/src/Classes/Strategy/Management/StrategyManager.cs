/*
 * A single shared manager that records which OrderItems a strategy produced for each strategy
 * order and asks the user where strategies should run. Run sends the initial order, executes the
 * strategy action on a fresh context and records the resulting items under the sent order. Entries
 * are keyed by order objects, so ReloadOrders and Reload re-key them to the object the client now
 * returns for the same ID. ConfirmStrategiesExecution writes the user's choice into the global
 * strategy settings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.WinForms.Dialogs.Messages;
using Resources = BRIRETO.WinForms.Classes.Resources;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Management
{
    public class StrategyManager
    {
        /// <summary>
        /// Static and replaced wholesale by ReloadOrders; lookups depend on IOrder's equality.
        /// </summary>
        private static Dictionary<IOrder, IEnumerable<OrderItem>> _orderToOrderItems
            = new Dictionary<IOrder, IEnumerable<OrderItem>>();


        public static StrategyManager Instance { get; }

        static StrategyManager()
        {
            Instance = new StrategyManager();
        }

        private StrategyManager()
        {

        }

        public event EventHandler ExecutionSideConfirmed;

        private ITalriTia Client => Global.Global.Client;

        public void Add(IOrder order, IEnumerable<OrderItem> items)
        {
            // Dictionary.Add throws if the order already has items recorded.
            _orderToOrderItems.Add(order, items);
        }

        public IEnumerable<OrderItem> GetOrders(IOrder order)
        {
            // An unknown order gives an empty sequence, not null.
            if (!_orderToOrderItems.ContainsKey(order))
                return NoOrders();
            return _orderToOrderItems[order];
        }

        private IEnumerable<OrderItem> NoOrders()
        {
            yield break;
        }

        /// <summary>
        /// Entries whose ID the client no longer returns are dropped; the others move to the
        /// current order object.
        /// </summary>
        public void ReloadOrders()
        {
            var orders = new Dictionary<IOrder, IEnumerable<OrderItem>>();
            foreach (var keyObj in _orderToOrderItems)
            {
                var key = Client.Orders.Get(keyObj.Key.ID);
                if (key != null)
                {
                    var value = _orderToOrderItems[keyObj.Key];
                    orders.Add(key, value);
                }
            }
            _orderToOrderItems = orders;
        }

        public void Reload(IOrder order)
        {
            if (!_orderToOrderItems.ContainsKey(order))
                return; //order doesn't have related OrderItems, means it is not a strategy order.

            IOrder replacement = Client.Orders.Get(order.ID);
            // Nothing to do when the order is gone or the client still holds the same object;
            // otherwise the items move to the replacement.
            if (replacement == null || ReferenceEquals(order, replacement))
                return;
            _orderToOrderItems[replacement] = _orderToOrderItems[order];
            _orderToOrderItems.Remove(order);
        }

        internal IStrategyContext Run(Api.Orders.Drafts.OrderDraft initialOrder, StrategyAction strategyAction)
        {
            // The order is sent before the action runs, and the items are recorded only after
            // Execute has filled the context.
            IOrder order = Global.Global.Client.Orders.SendOrder(initialOrder);
            var ctx = new StrategyContext(order);
            strategyAction.Execute(ctx);
            Add(order, strategyAction.GetOrders(ctx));
            return ctx;
        }

        public bool ConfirmStrategiesExecution(bool orderExecution)
        {
            // Choosing a side (orderExecution false) forces the dialog to show.
            if (!orderExecution)
                Global.Global.GlobalConfig.StrategySettings.ConfirmExecution = true;
            if (Global.Global.GlobalConfig.StrategySettings.ConfirmExecution)
            {
                var msg = Resources.Localize(($"{(orderExecution ? "You are about to execute strategy order" : "Please choose side of strategies execution")}.\n" + Global.Global.GlobalConfig.StrategySettings.ConfirmationText));
                // The dialog's answer becomes ExecuteOnServer, and it may change ConfirmExecution
                // through the ref argument; the event fires only when the dialog was shown.
                Global.Global.GlobalConfig.StrategySettings.ExecuteOnServer = MessageDialog.Confirm(null, 
                    ref Global.Global.GlobalConfig.StrategySettings.ConfirmExecution, 
                    msg, null, true);
                ExecutionSideConfirmed?.Invoke(this, new EventArgs());
            }
            // With confirmation off, the previously stored choice is returned unchanged.
            return Global.Global.GlobalConfig.StrategySettings.ExecuteOnServer;
        }
    }
}
