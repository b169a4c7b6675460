using System;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Strategy
{
    public class TradesPerformance
    {
        #region Properties

        public double AvgBarsInTrade { get; set; }

        public TimeSpan AvgTradeDuration { get; set; }

        public long AvgTradeDurationSerializable { get; set; }

        /// <summary>
        ///     Gets or sets the total commission for all trades. (4x commission for each round-turn)
        /// </summary>
        public double Commission { get; set; }

        public TradesPerformanceValues Currency { get; set; }

        public double GrossLoss { get; set; }

        public double GrossProfit { get; set; }

        public int MaxConsecLoser { get; set; }

        public int MaxConsecWinner { get; set; }

        public DateTime MaxDate { get; set; }

        public DateTime MinDate { get; set; }

        public TimeSpan MaxTime2Recover { get; set; }

        public long MaxTime2RecoverSerializable { get; set; }

        public bool NeedsUpdate { get; set; }

    /// <summary>
    ///     Gets or sets the percentage-based trade's collection of performance metrics.
    /// </summary>
    public TradesPerformanceValues Percent { get; set; }

        /// <summary>
        ///     Gets or sets the points-based trade's collection of performance metrics.
        /// </summary>
        public TradesPerformanceValues Points { get; set; }

        public double ProfitFactor { get; set; }

        public double SharpeRatio { get; private set; }

        /// <summary>
        ///     Gets or sets the total number of contracts traded.
        /// </summary>
        public int TotalQuantity { get; set; }

        /// <summary>
        ///     Gets or sets the total number of trades.
        /// </summary>
        public int TradesCount { get; set; }

        public double TradesPerDay { get; set; } 

        #endregion Properties
    }

    public class TradesPerformanceValues
    {
        #region Properties

        public double AvgEtd { get; set; }

        public double AvgMae { get; set; }

        public double AvgMfe { get; set; }

        public double AvgProfit { get; set; }

        public double CumProfit { get; set; }

        public double DrawDown { get; set; }

        public double LargestLoser { get; set; }

        public double LargestWinner { get; set; }

        public double ProfitPerMonth { get; set; }

        public double StdDev { get; set; }

        public double TurnAround { get; set; }

        #endregion Properties
    }
}
