namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Strategy
{
    using BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;
    using BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

    public class Trade
    {
        #region Properties

        /// <summary>
        ///     Gets or sets the commission associated with the trades profitability. (2x commission)
        /// </summary>
        public double Commission { get; set; }

        /// <summary>
        ///     Gets the entry execution
        /// </summary>
        public IExecution Entry { get; private set; }

        /// <summary>
        ///     Gets or sets the entry execution
        /// </summary>
        public Execution EntryExecution { get; set; }

        /// <summary>
        ///     Gets the exit execution
        /// </summary>
        public IExecution Exit { get; private set; }

        /// <summary>
        ///     Gets or sets the exit execution
        /// </summary>
        public Execution ExitExecution { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether to account for commission.
        /// </summary>
        public bool IncludeCommission { get; set; }

        /// <summary>
        ///     Gets the profit in currency units
        /// </summary>
        public double ProfitCurrency { get; private set; }

        /// <summary>
        ///     Gets the profit as a percentage
        /// </summary>
        public double ProfitPercent { get; private set; }

        /// <summary>
        ///     Gets the profit in pts
        /// </summary>
        public double ProfitPoints { get; private set; }

        /// <summary>
        ///     Gets or sets the trade's quantity. Entry and exit quantity must be the same.
        /// </summary>
        public int Quantity { get; set; }

        /// <summary>
        ///     Gets or sets or sets a trade's sequential position in the array.
        /// </summary>
        public int TradeNumber { get; set; }

        #endregion Properties
    }
}
