/*
 * Scales into or out of the net position with a market order and, once it fills, runs scale
 * actions on the account's existing protective orders. Execute builds the order, then collects
 * working stop-type and limit orders for the contract. It wraps each group in a ScaleAction
 * triggered by the root fill. ScaleStrategyContext tracks the sent root order, and Done reports
 * when the strategy has run its course.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Strategy.Management;
using BRIRETO.Domain.OrderStrategies;
using OrderState = BRIRETO.Domain.OrderStrategies.Values.OrderState;

namespace BRIRETO.Clients.WinForms.Classes.Strategy {
    [XmlSerializable]
    public class ScaleStrategyContext : StrategyContext {
        public ScaleStrategyContext(IOrder rootorder) : base(rootorder) {}

        public ScaleStrategyContext() {}

        public bool Done => GetDone();

        /// <summary>
        /// A missing root means there is nothing to wait for. A root that has not reached a final
        /// state keeps the strategy open.
        /// </summary>
        private bool GetDone() {
            var rootOrder = this["root"];
            if (rootOrder == null) return true;
            if (rootOrder.IsFinalState == false)
                return false;
            // A root cancelled without any fill ends the strategy straight away, whatever the
            // other orders are doing.
            if (rootOrder.State == OrderState.Cancelled && !rootOrder.IsFilled)
                return true;
            // Otherwise the strategy is done only when no tracked order still has an ID below zero
            // or pending commands.
            return !Orders.Any(o => o.ID < 0 || o.HasPendingCommands);
        }
    }

    public class ScaleStrategy {
        public enum ScaleMode {
            None,
            Nearest,
            Furthest,
        }

        public ScaleStrategyContext Execute(
            BRIRETO.Clients.WinForms.Classes.AccountOrBlocks.IAccountOrBlock account,
            IContract contract,
            int scaleQty,
            bool scaleOut,
            ScaleMode stopMode,
            ScaleMode limitMode) {
            var position = account.AvgPositions.GetPosition(contract).Net;
            var orders = Global.Global.Client.Orders;
            // Scaling out caps the quantity at the absolute net volume and trades against the
            // position. Net +5 with scaleQty 3 sells 3, and with scaleQty 10 sells 5. Scaling in
            // trades with the position. A volume of 0 takes the short branches: Buy with quantity
            // 0 when scaling out, Sell when scaling in.
            var initialOrder = new UINewOrderDraft {
                Contract = contract,
                Quantity = scaleOut ? Math.Min(scaleQty, Math.Abs(position.Volume)) : scaleQty,
                Side = scaleOut ? (position.Volume > 0 ? OrderSide.Sell : OrderSide.Buy) : (position.Volume > 0 ? OrderSide.Buy : OrderSide.Sell),
                Type = OrderType.Market,
                Comments = "Scale"
            };
            Hub.Orders.SetAccount(initialOrder, account);
            var scaleStopOrders = new List<IOrder>();
            var scaleLimitOrders = new List<IOrder>();
            // The order scan is skipped entirely when neither mode is active.
            if (stopMode != ScaleMode.None || limitMode != ScaleMode.None) {
                foreach (var order in orders.Get()) {
                    // Candidates are only working orders of this account or block on the same
                    // contract, on the side that closes the position.
                    if (Hub.AccountOrBlockFilter(account, order.Account, order.AllocationBlock) &&
                        order.Contract.ID == contract.ID &&
                        order.CurrentState.IsWorking() &&
                        order.Side == (position.Volume > 0 ? OrderSide.Sell : OrderSide.Buy)) {
                        // Stop, stop-limit, with-stop-loss and if-touched orders are scaled as
                        // stops. Plain limit orders are scaled as limits.
                        if (stopMode != ScaleMode.None && 
                            (order.Type == OrderType.Stop || order.Type == OrderType.StopLimit || order.Type == OrderType.WithStopLoss || order.Type == OrderType.IfTouched))
                            scaleStopOrders.Add(order);
                        if (limitMode != ScaleMode.None && order.Type == OrderType.Limit)
                            scaleLimitOrders.Add(order);
                    }
                }
            }
            
            // An empty group gets a NullAction, so the OrderFill always receives two actions.
            var stopAction = scaleStopOrders.Count > 0 ? new ScaleAction(stopMode, scaleOut, scaleStopOrders) : (StrategyAction)new NullAction();
            var limitAction = scaleLimitOrders.Count > 0 ? new ScaleAction(limitMode, scaleOut, scaleLimitOrders) : (StrategyAction)new NullAction();

            var action = new OrderFill("root", stopAction, limitAction);
            // The action tree executes against a context only after SendOrder returns an order.
            // When it returns null, no context is built and the caller gets null.
            var rootOrder = Hub.Orders.SendOrder(initialOrder);
            if (rootOrder != null) {
                var context = new ScaleStrategyContext(rootOrder);
                action.Execute(context);
                return context;
            }
            return null;
        }
    }
}
