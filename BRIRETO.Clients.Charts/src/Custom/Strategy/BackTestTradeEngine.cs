/*
 * The simulated exchange of a back test (and of the chart's simulation mode): orders are sent and
 * become working at once, and each OrderPriceMatching step fills them against the last price the
 * runner simulated. Market orders fill at that price (a this-bar-on-close order, when a new bar
 * opens, at the previous bar's close). Limit and stop orders fill once the price reaches them: at
 * their own price when the price path went through it, at the last price when it opened past them
 * (isRealTime: the price of this step is a new bar's open or the session's last) or when they were
 * marketable on arrival. With realistic limits a limit order touched but not passed fills only
 * after as much volume as its quantity traded at its price. Cancelled and filled orders are handed
 * to the trade engine's completion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Drafts;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    internal class BackTestTradeEngine : TradeEngine
    {
        internal BackTestTradeEngine(Runner runner, Action<StrategyOrder> registerOrder)
            : base(runner, registerOrder)
        {
        }

        internal double LastPrice => Runner.ContractInfo.LastPrice;

        protected internal override StrategyOrder CreateOrder(UINewOrderDraft draft, string orderName, SignalFlags signalFlags, string entryOrderName, bool total)
        {
            return new TestStrategyOrder(this, draft, orderName, CurrentContextStrategy, signalFlags, entryOrderName, total);
        }

        protected override void SendToExecution(List<StrategyOrder> orders)
        {
            if (orders.Count == 2)
            {
                orders[0].OCO = orders[1];
                orders[1].OCO = orders[0];
            }
            foreach (TestStrategyOrder order in orders)
            {
                order.Sent();
                order.Activate();
                order.PrevLastPrice = double.NaN;
                RegisterOrder(order);
            }
        }

        protected override void Modify(StrategyOrder original, StrategyOrder modify)
        {
            original.Modify(modify);
            var order = (TestStrategyOrder)original;
            order.PrevLastPrice = double.NaN;
            order.RealisticLimit.Ticks = 0;
            order.RealisticLimit.Volume = 0;
            RegisterOrder(original);
        }

        protected override void Cancel(StrategyOrder order)
        {
            if (((TestStrategyOrder)order).Cancel("Cancelled by strategy"))
                RegisterOrder(order);
        }

        /// <summary>Fills the working orders the last price reaches and completes the cancelled and filled ones.</summary>
        internal void OrderPriceMatching(bool isRealTime)
        {
            var price = LastPrice;
            if (double.IsNaN(price))
                return;
            var simContractInfo = Runner.ContractInfo as SimContractInfo;
            // one pass over the orders working now; orders this pass sends are matched by the next
            foreach (var order in Positions.ToList().SelectMany(position => position.Working.ToList()).OfType<TestStrategyOrder>())
            {
                if (order.Position == null || !order.Position.Working.Contains(order))
                    continue;
                if (order.CurrentState == OrderState.Working)
                {
                    var fillPrice = GetFillPrice(order, price, isRealTime, simContractInfo);
                    order.PrevLastPrice = price;
                    if (double.IsNaN(fillPrice))
                        continue;
                    simContractInfo?.SetLastPrice(fillPrice);
                    order.Filling(fillPrice);
                    if (order.OCO is TestStrategyOrder oco && oco.IsFinalState)
                        RegisterOrder(oco);
                }
                if (order.IsFinalState)
                {
                    RegisterOrder(order);
                    Completed(order);
                    simContractInfo?.SetLastPrice(double.NaN);
                }
            }
        }

        private double GetFillPrice(TestStrategyOrder order, double price, bool isRealTime, SimContractInfo simContractInfo)
        {
            if (order.IsMarket)
            {
                if (order.OnClose && isRealTime && Runner.History.Close.Length > 1)
                    return Runner.History.Close[1];
                return price;
            }
            var orderPrice = order.Draft.Price.GetValueOrDefault();
            var sign = order.IsBuy ? 1 : -1;
            // how far the price went past the order's price in the order's favour (limit) or against it (stop)
            var beyond = order.IsLimit ? sign * (orderPrice - price) : sign * (price - orderPrice);
            var tolerance = order.Contract != null ? order.Contract.TickSize * 0.5 : 1e-9;
            if (beyond < -tolerance)
            {
                order.RealisticLimit.Ticks = 0;
                order.RealisticLimit.Volume = 0;
                return double.NaN;
            }
            var opened = isRealTime || double.IsNaN(order.PrevLastPrice);
            if (order.IsLimit && Runner.Config.RealisticLimits && simContractInfo != null && beyond <= tolerance && !opened)
            {
                // touched, not passed: the order waits its turn behind the volume at its price
                order.RealisticLimit.Ticks++;
                order.RealisticLimit.Volume += Math.Abs(simContractInfo.LastTradeSize);
                if (order.RealisticLimit.Volume < order.Draft.Quantity)
                    return double.NaN;
            }
            if (!order.IsLimit && order.Draft.Type == OrderType.StopLimit && order.Draft.Price2.HasValue)
            {
                var limit = order.Draft.Price2.Value;
                if (sign * (price - limit) > tolerance)
                    return double.NaN;
                return opened ? price : sign * (orderPrice - limit) > 0 ? limit : orderPrice;
            }
            return opened ? price : orderPrice;
        }
    }
}
