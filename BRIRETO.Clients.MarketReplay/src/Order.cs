/*
 * Tracks one replayed order: its original message, current version, contract, linked
 * one-cancels-other and one-sends-other orders, and fill progress. From the contract's current
 * quote it derives a reference price and a signed distance to the order's own price. The distance
 * is flipped per order type and side so that one sign test serves every case.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Msgs.Orders;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Values.Subscriptions;

namespace BRIRETO.Clients.MarketReplay
{
    class Order
    {
        public DateTime FirstTick { get; set; } = DateTime.MinValue;

        public Order(OrderMsg orderMsg, OrderVersionMsg torlafenOrderVersionMsg, IContract contract)
        {
            OrderMsg = orderMsg;
            TORLAFENOrderVersion = torlafenOrderVersionMsg;
            Contract = contract;
        }
        public IContract Contract { get; }
        public OrderMsg OrderMsg { get; }
        public OrderVersionMsg TORLAFENOrderVersion { get; set; }
        public Order OCO { get; set; }
        public Order OSO { get; set; }
        public Order ParentOSO { get; set; }
        public OrderState State { get; set; }
        public int FilledQty { get; set; }
        public OrderExtendedDataMsg ExtData { get; set; }
        public double TrailingDelta { get; set; }
        public uint TickQueue { get; set; }
        public double LastPrice
        {
            get
            {
                // NaN signals that the contract has no quote yet; PriceDelta passes it on
                // unchanged.
                double lastPrice = double.NaN;

                if (Contract.CurrentPrice != null)
                {
                    lastPrice = Contract.CurrentPrice.LastPrice;

                    // Market orders compare against the side they would trade with: ask for buys,
                    // bid for sells. Otherwise they fall back to the last trade.
                    if (IsMarket)
                    {
                        if (IsBuy)
                        {
                            if (Contract.CurrentPrice.Fields.HasFlag(PriceFields.AskPrice))
                            {
                                lastPrice = Contract.CurrentPrice.AskPrice;
                            }
                        }
                        else if (Contract.CurrentPrice.Fields.HasFlag(PriceFields.BidPrice))
                        {
                            lastPrice = Contract.CurrentPrice.BidPrice;
                        }
                    }
                }

                return lastPrice;
            }
        }
        /// <summary>
        /// An order type that takes zero prices counts as market.
        /// </summary>
        public bool IsMarket => Global.Client.Orders.Drafts.GetPriceCount(TORLAFENOrderVersion.Type) == 0;
        public bool IsLimit => TORLAFENOrderVersion.Type == OrderType.Limit || TORLAFENOrderVersion.Type == OrderType.LimitIfTouched || TORLAFENOrderVersion.Type == OrderType.LimitOnClose;
        public bool IsBuy => Side.IsBuySide();
        public OrderSide Side => OrderMsg.Side;
        public bool IsShort => OrderMsg.Side.IsShortSide();

        public double PriceDelta
        {
            get
            {
                if (double.IsNaN(LastPrice))
                {
                    return double.NaN;
                }

                // A missing price is read as 0.
                var delta = LastPrice - TORLAFENOrderVersion.Price.GetValueOrDefault();

                // After both flips, a buy limit at 100 with last at 99 gives -1, a buy stop at 100
                // with last at 101 gives -1, and a sell limit at 100 with last at 101 gives -1. In
                // each, a price at or past the order's price comes out zero or negative.
                if (TORLAFENOrderVersion.Type == OrderType.Stop || TORLAFENOrderVersion.Type == OrderType.StopLimit || TORLAFENOrderVersion.Type == OrderType.StopLimitIfTouched || TORLAFENOrderVersion.Type == OrderType.StopPercentageTrailing)
                {
                    delta = -delta;
                }

                if (IsBuy == false)
                {
                    delta = -delta;
                }

                // With a tick size of 0.25, any gap under 0.125 counts as 0, which absorbs
                // floating-point noise.
                if (Math.Abs(delta) < Contract.TickSize * 0.5)
                {
                    delta = 0;
                }

                return delta;
            }
        }
    }
}
