/*
 * Builds a three-order exit bracket around an entry order and also supplies a two-row preview of
 * it. ExecuteOnClient nests the steps as a tree of triggers keyed by order name, all rooted in the
 * "root" fill. The tree is then handed to StrategyManager.Instance.Run. GetOrders works out the
 * Limit and Stop1 prices from the same tick offsets without sending anything.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Strategies.Params;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Strategy.Management;
using BRIRETO.Domain.OrderStrategies;
using OrderActions = BRIRETO.Domain.OrderStrategies.OrderActions;

namespace BRIRETO.Clients.WinForms.Classes.Strategy {
    public class GLStrategy : OrderStrategy {
        /// <summary>
        /// Offsets are counted in ticks from the root price. The tick is signed by the entry side,
        /// so a positive offset lies on the profit side of the entry.
        /// </summary>
        private const int LimitOffset = 4;
        private const int StopOffset1 = -6;
        private const int StopOffset2 = -2;
        private const int StopOffset3 = 1;
        private const int PriceOffset = 6;

        /// <summary>
        /// This strategy has no selectable items: reads return null and writes are ignored, in line
        /// with the empty GetItems.
        /// </summary>
        public override object SelectedItem {
            get => null;
            set { }
        }

        public override string Type => "GL";
        public override int Quantity => 3;

        protected override IStrategyParams FillParameters(UIOrderDraft initialOrder, IStrategyParams strategyParams) {
            return strategyParams;
        }

        protected override IStrategyContext ExecuteOnClient(UINewOrderDraft initialOrder) {
            // Exit orders take the side opposite the entry, and the tick is negative for a sell
            // entry. With a 0.25 tick, a buy entry puts Limit at root +1.00 and both stops at root
            // -1.50.
            var side = initialOrder.Side.IsBuySide() ? OrderSide.Sell : OrderSide.Buy;
            var tick = initialOrder.Contract.TickSize * (initialOrder.Side.IsBuySide() ? 1 : -1);
            // Limit and Stop1 are linked by KeepQtyOCO on fills, and either one completing cancels
            // the root. After Limit completes, Stop2 moves to root -2 ticks. Once price reaches
            // root +6 ticks (upward only when tick > 0), Stop2 moves again to root +1 tick.
            var action = new OrderFill("root",
                new SendOrder("Limit",           "root"       , side, new FilledQty("root", 2.0 / 3.0, false),
                    BRIRETO.Api.Values.Orders.OrderType.Limit, new OffsetPrice("root", tick * LimitOffset),
                    new OrderFill("Limit",
                        new OrderActions.KeepQtyOCO("Limit", "Stop1")),
                    new OrderCompleted("Limit",
                        new OrderActions.CancelOrder("root"),
                        new OrderActions.ModifyOrderPrice("Stop2", new OffsetPrice("root", tick * StopOffset2)),
                        new PriceReached("Stop2", tick > 0,
                            new OffsetPrice("root", tick * PriceOffset),
                            new OrderActions.ModifyOrderPrice("Stop2",
                                new OffsetPrice("root", tick * StopOffset3))))
                ),
                new SendOrder("Stop1",           "root", side, new FilledQty("root", 2.0 / 3.0, false),
                    BRIRETO.Api.Values.Orders.OrderType.Stop, new OffsetPrice("root", tick * StopOffset1),
                    new OrderCompleted("Stop1",
                        new OrderActions.CancelOrder("root")),
                    new OrderFill("Stop1",
                        new OrderActions.KeepQtyOCO("Stop1", "Limit"))),
                new SendOrder("Stop2",           "root", side, new FilledQty("root", 2.0 / 3.0, true),
                    BRIRETO.Api.Values.Orders.OrderType.Stop, new OffsetPrice("root", tick * StopOffset1))
            );

            return StrategyManager.Instance.Run(initialOrder.ToApiUnsafe(), action);
        }

        public override IEnumerable<object> GetItems() {
            yield break;
        }

        /// <summary>
        /// The preview uses integer division, so qty 3 gives a limit of 2 and qty -3 gives -2. The
        /// stop row carries the full quantity at -6 ticks.
        /// </summary>
        public override IEnumerable<OrderItem> GetOrders(int qty, double price) {
            var tick = Contract.TickSize * (qty > 0 ? 1 : -1);
            yield return new OrderItem(qty * 2 / 3, price + tick * LimitOffset);
            yield return new OrderItem(qty, price + tick * StopOffset1);
        }
    }
}
