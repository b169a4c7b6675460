/*
 * Holds the settings for a main order and its opposite-side legs, and computes their prices. The
 * main price is Price shifted by the buy or sell factor. When IsMainFactorExactPrice is set, that
 * factor is itself the main price. Each leg price is the main price plus a target profit or
 * stop-loss offset, whose sign depends on the leg's side and order type.
 */
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using System;
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Classes {
    public class XXXBracket
    {
        public AccountOrBlocks.IAccountOrBlock Account;
        public double BuyFactor;
        public DateTime CancelRelatedTime;
        public IContract Contract;
        public bool IsMainFactorExactPrice;
        public double Price;
        public int Qty;
        public double SellFactor;
        public double StopLimitFactor;
        public double TargetProfitFactor;
        public double TargetStopLossFactor;
        public OrderType Type;

        public double GetMainPrice(OrderSide mainOrderSide)
        {
            bool isMainBuySide = mainOrderSide.IsBuySide();

            // Exact mode ignores Price and Type.
            if (IsMainFactorExactPrice) {
                return isMainBuySide ? BuyFactor : SellFactor;
            }

            bool isMainLimitOrder = Type == OrderType.Limit;
            // Example: limit buy, Price 100, BuyFactor 2 gives 100 + (−2) = 98.
            double mainFactor = GetMainFactor(isMainBuySide, isMainLimitOrder);
            return Price + mainFactor;
        }

        public double GetLegPrice(OrderSide mainOrderSide, OrderType orderType)
        {
            bool isMainBuySide = mainOrderSide.IsBuySide();
            // Legs always take the side opposite the main order.
            bool isLegBuySide = !isMainBuySide;
            bool isMainLimitOrder = Type == OrderType.Limit;
            bool isLimitLeg = orderType == OrderType.Limit;
            // Example: limit buy main, Price 100, BuyFactor 2, limit leg with TargetProfitFactor
            // 5. The leg is a sell limit, so the result is 100 − 2 + 5 = 103.
            double legFactor = GetLegFactor(isLegBuySide, isLimitLeg);

            if (IsMainFactorExactPrice) {
                double mainFactor = isMainBuySide ? BuyFactor : SellFactor;
                return mainFactor + legFactor;
            }

            double mainFactorFromPrice = GetMainFactor(isMainBuySide, isMainLimitOrder);
            return Price + mainFactorFromPrice + legFactor;
        }

        /// <summary>
        /// Limit orders move against their side (buy lower, sell higher); other types move with it
        /// (buy higher, sell lower).
        /// </summary>
        private double GetMainFactor(bool isBuy, bool isLimit)
        {
            if (isBuy && isLimit) {
                return -BuyFactor;
            } else if (isLimit) {
                return SellFactor;
            } else if (isBuy) {
                return BuyFactor;
            } else {
                return -SellFactor;
            }
        }

        /// <summary>
        /// Limit legs sit TargetProfitFactor below for buys and above for sells. Other legs sit
        /// TargetStopLossFactor above for buys and below for sells.
        /// </summary>
        private double GetLegFactor(bool isBuyLeg, bool isLimitLeg)
        {
            if (isLimitLeg && isBuyLeg) {
                return -TargetProfitFactor;
            } else if (isLimitLeg) {
                return TargetProfitFactor;
            } else if (isBuyLeg) {
                return TargetStopLossFactor;
            } else {
                return -TargetStopLossFactor;
            }
        }
    }

}
