/*
 * Holds the data for one strategy order as plain auto-properties with no logic, satisfying IOrder,
 * so every value reads back exactly as it was last set.
 */
using System;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Strategy
{
    public class StrategyOrder : IOrder
    {
        #region Public Definitions

        public Account Account { get; set; }
        public double AvgFillPrice { get; set; }
        public ErrorCode Error { get; set; }
        public int Filled { get; set; }
        public string FromEntrySignal { get; set; }
        public DateTime Gtd { get; set; }
        public Instrument Instrument { get; set; }
        public double LimitPrice { get; set; }
        public bool LiveUntilCancelled { get; set; }
        public string Name { get; set; }
        public string NativeError { get; set; }
        public string Oco { get; set; }
        public OrderAction OrderAction { get; set; }
        /// <summary>
        /// This is the value that StrategyCollection.FindByOrder compares to link an order to the
        /// strategies holding it, so two orders sharing an id are treated as the same order there.
        /// </summary>
        public string OrderId { get; set; }
        public OrderState OrderState { get; set; }
        public OrderType OrderType { get; set; }
        public bool OverFill { get; set; }
        public int Quantity { get; set; }
        public double StopPrice { get; set; }
        public DateTime Time { get; set; }
        public TimeInForce TimeInForce { get; set; }
        public string Token { get; set; }

        #endregion Public Definitions
    }
}
