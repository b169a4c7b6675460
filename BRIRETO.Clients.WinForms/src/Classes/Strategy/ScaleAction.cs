/*
 * Adjusts a set of existing orders as a root order fills. In scale-out mode it trims and cancels
 * them so their working total shrinks by the filled amount; otherwise it grows one chosen order by
 * the filled amount. The constructor sorts the orders with the nested comparer and records their
 * total working quantity and the last order's quantity. Execute then reads the order named "root"
 * from the strategy context and compares its fill with those recorded values. The action has no
 * child actions and sends no initial orders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OrderValues = BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies;
using BRIRETO.Domain.Common;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.Domain.OrderStrategies.OrderActions;
using BRIRETO.Api;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.WinForms.Values;

namespace BRIRETO.Clients.WinForms.Classes.Strategy
{
    public class ScaleAction : StrategyAction
    {
        /// <summary>
        /// Sorted in place by the constructor. It stays null when the mode is None or the list is
        /// empty, which turns Execute into a no-op.
        /// </summary>
        readonly List<IOrder> _orders;
        readonly int _initialFirstOrderQty;
        readonly int _initialWorkingQty;
        readonly bool _scaleOut;

        public override IEnumerable<StrategyAction> Actions => new List<StrategyAction>();

        public ScaleAction(ScaleStrategy.ScaleMode scaleMode, bool scaleOut, List<IOrder> orders)
        {
            _scaleOut = scaleOut;

            if (scaleMode == ScaleStrategy.ScaleMode.None || orders.Count == 0)
                return;

            if (scaleMode != ScaleStrategy.ScaleMode.None)
            {
                _orders = orders;
                _orders.Sort(new ScaleOrderComparer(scaleMode));

                foreach (var o in _orders)
                    _initialWorkingQty += o.Quantity - o.Fills.TotalQuantity;

                _initialFirstOrderQty = FirstOrder.Quantity;
            }
        }

        /// <summary>
        /// This is the comparer's last element. For sell limits at 10, 11 and 12 with a mode other
        /// than Furthest, the sort gives 12, 11, 10, so this is the order at 10.
        /// </summary>
        IOrder FirstOrder => _orders.Last();

        public override void Execute(IStrategyContext context)
        {
            if (_orders == null || _orders.Count == 0)
                return;

            var rootOrder = context["root"];
            if (rootOrder == null)
                return;

            if (_scaleOut)
            {
                // Walks the orders in sorted order and keeps the first ones whole. For example,
                // take three unfilled orders of 3 each, so 9 are working, and a root that has
                // filled 4: needed is 5. The second order raises the running total to 6 and is cut
                // to 3 - 1 = 2. The third order is cancelled.
                var needed = _initialWorkingQty - rootOrder.FilledQuantity;
                var amt = 0;

                foreach (var o in _orders)
                {
                    var orderName = o.ID.ToString();
                    if (amt > needed)
                    {
                        if (!o.IsFinalState)
                        {
                            context.AddOrder(new StrategyOrder(o, orderName));
                            new CancelOrder(orderName).Execute(context);
                        }
                        continue;
                    }

                    var workingQuantity = o.Quantity - o.Fills.TotalQuantity;
                    amt += workingQuantity;

                    if (amt > needed)
                    {
                        // Subtracts the overshoot from the full quantity, so fills already on the
                        // order stay counted.
                        var newQty = o.Quantity - (amt - needed);

                        context.AddOrder(new StrategyOrder(o, orderName));
                        new ModifyOrder(orderName, newQty).Execute(context);
                    }
                }
            }
            else
            {
                var orderName = FirstOrder.ID.ToString();
                var newQty = _initialFirstOrderQty + rootOrder.FilledQuantity;

                context.AddOrder(new StrategyOrder(FirstOrder, orderName));
                new ModifyOrder(orderName, newQty).Execute(context);
            }
        }

        public override void SendInitialOrders(IStrategyContext context) { }

        class ScaleOrderComparer : Comparer<IOrder>
        {
            readonly ScaleStrategy.ScaleMode _scaleMode;

            public ScaleOrderComparer(ScaleStrategy.ScaleMode scaleMode)
            {
                _scaleMode = scaleMode;
            }
            /// <summary>
            /// Only x's type and side choose the direction. A non-limit order, a non-sell order and
            /// Furthest mode each reverse it, and ties fall back to ID. The final negation makes
            /// sell limits in the default mode sort by descending price.
            /// </summary>
            public override int Compare(IOrder x, IOrder y)
            {
                var c = x.Price.GetValueOrDefault().CompareTo(y.Price.GetValueOrDefault());
                if (x.Type != OrderValues.OrderType.Limit)
                    c = -c;
                if (x.Side != OrderValues.OrderSide.Sell)
                    c = -c;

                if (_scaleMode == ScaleStrategy.ScaleMode.Furthest)
                    c = -c;

                if (c == 0)
                    c = x.ID.CompareTo(y.ID);

                return -c;
            }
        }
    }
}
