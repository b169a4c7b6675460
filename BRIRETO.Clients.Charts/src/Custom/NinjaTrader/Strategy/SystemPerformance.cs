using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Strategy
{
    public class SystemPerformance
    {
        #region Properties
        /// <summary>
        ///     Gets all trades
        /// </summary>
        public TradeCollection AllTrades { get; set; }
        public ExecutionCollection Executions { get; private set; }
        /// <summary>
        ///     Gets or a value indicating whether to account for commission.
        /// </summary>
        public bool IncludeCommission { get; set; }
        public TradeCollection LongTrades { get; set; }
        public PositionCollection OpenPositions { get; private set; }
        /// <summary>
        ///     Gets all trades placed in realtime.
        /// </summary>
        public TradeCollection RealtimeTrades { get; set; }
        public TradeCollection ShortTrades { get; set; }
        #endregion Properties
    }
}
