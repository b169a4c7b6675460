/*
 * Prices single contracts and multi-leg equity option orders from their current bid, ask and last
 * prices. The list overload turns legs into PricerItems with absolute quantities and hands them to
 * the main CalculatePrices. That method adds buy legs and subtracts sell legs into one bid/ask
 * pair, divided by the legs' common quantity factor for net prices.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Legs;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.CustomCompounds;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Domain.Common;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class EquityOptionsPrices
    {
        /// <summary>
        /// A buy takes the ask and a sell takes the bid; a zero quote falls back to the last price.
        /// A missing contract or price gives 0.
        /// </summary>
        public static double GetPrice(IContract contract, OrderSide side)
        {
            var currPrice = contract?.CurrentPrice;
            if (currPrice == null)
                return 0;

            if (side.IsBuySide())
                return Math.Abs(currPrice.AskPrice) > double.Epsilon ? currPrice.AskPrice : currPrice.LastPrice;
            return Math.Abs(currPrice.BidPrice) > double.Epsilon ? currPrice.BidPrice : currPrice.LastPrice;
        }

        public static double GetPrice(BidAskPrices prices, OrderSide side)
        {
            return side.IsBuySide() ? prices.Ask : prices.Bid;
        }

        public delegate bool EquityPriceRuleHandler(List<PricerItem> items, int index);
        /// <summary>
        /// Example: limit 2.5, quantity 3, contract size 100 gives 750.
        /// </summary>
        public static double CalculateLimitCost(IContract contract, int qty, double limitPrice)
        {
            if (contract == null)
                return 0;
            return limitPrice * qty * contract.ContractSize;
        }

        public static BidAskPrices CalculatePrices(IReadOnlyList<UICustomCompoundLegTemplate> legs, bool netPrices = true, EquityPriceRuleHandler priceRule = null)
        {
            var items = new List<PricerItem>();
            for (int i = 0; i < legs.Count; i++)
            {
                var leg = legs[i];
                items.Add(new PricerItem { Contract = leg.Contract, Qty = Math.Abs(leg.Quantity), Side = leg.Side });
            }
            return CalculatePrices(items, netPrices, priceRule);
        }

        /// <summary>
        /// With netPrices, items must be non-empty, because the first quantity seeds the search.
        /// </summary>
        public static BidAskPrices CalculatePrices(List<PricerItem> items, bool netPrices = true, EquityPriceRuleHandler priceRule = null)
        {
            int netQty = 1;
            double bid = 0.0, ask = 0.0;
            IContract netContract = null;

            if (netPrices)
            {
                // Counts down from the first quantity to the largest value that divides every
                // quantity. Example: quantities 2, 4 and 6 give netQty 2.
                netQty = items[0].Qty;
                for (; netQty > 0; netQty--)
                {
                    var currLeg = netQty;
                    if (items.TrueForAll(item => item.Qty % currLeg == 0))
                        break;
                }
            }
            for (int i = 0; i < items.Count; i++)
            {
                var item = items[i];
                if (item.Contract == null)
                    continue;
                netContract = item.Contract;
                var price = netContract.CurrentPrice;
                if (price == null)
                    continue;
                // Net prices stay per unit, while gross prices are multiplied by contract size
                // into a currency amount.
                var multiple = item.Qty * (netPrices ? 1 : netContract.ContractSize);

                // A priceRule, when given, decides whether a leg counts as bought. A sold leg
                // subtracts its ask from the bid and its bid from the ask. Example: buy at 1.0/1.2
                // and sell at 0.4/0.5 give bid 0.5 and ask 0.8.
                if (priceRule?.Invoke(items, i) ?? item.Side.IsBuySide())
                {
                    bid += price.BidPrice * multiple;
                    ask += price.AskPrice * multiple;
                }
                else
                {
                    bid -= price.AskPrice * multiple;
                    ask -= price.BidPrice * multiple;
                }
            }

            // The result's Contract is the last leg that had a contract. Bid and ask stay 0 when
            // no leg had a contract.
            var bidAsk = new BidAskPrices { Contract = netContract };
            if (netContract != null)
            {
                bidAsk.Ask = (ask / netQty);
                bidAsk.Bid = (bid / netQty);
            }

            return bidAsk;
        }

        /// <summary>
        /// True for a leg without a contract or for an option contract.
        /// </summary>
        public static bool IsOptionOrEmpty(PricerItem item)
        {
            return item.Contract == null || item.Contract != null && item.Contract.IsOption;
        }
    }

    public class BidAskPrices
    {
        public IContract Contract { get; set; }
        public double Bid { get; set; }
        public double Ask { get; set; }

        /// <summary>
        /// Price is the ask side.
        /// </summary>
        public double Price => Ask;
    }
}
