using System;
using System.Drawing;
using System.Xml;
using System.ComponentModel;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Strategy
{
    [TypeConverter(typeof (StrategyDescriptor))]
    public partial class StrategyBase : IDisposable, ICloneable
    {
        public delegate void CustomEvent(object state);

        /// <summary>
        ///     Gets or sets the account that the strategy is running on.
        /// </summary>
        public Cbi.Account Account { get; set; }

        /// <summary>
        ///     Quantity to use for live accounts for the QuantityType CashAmount setting.
        /// </summary>
        public int AccountSize { get; set; }

        /// <summary>
        ///     Use aggregated data for longer timeframes (true) or use retrieved data from vendor (false).
        /// </summary>
        public bool Aggregated { get; set; }

        /// <summary>
        /// If set to false then the drawing tools removal methods are disabled.
        /// </summary>
        public bool AllowRemovalOfDrawObjects { get; set; }

        /// <summary>
        ///     Gets or sets the start date for a backtest.
        /// </summary>
        public DateTime BackTestFrom { get; set; }

        /// <summary>
        ///     Gets or sets the backtest mode.
        /// </summary>
        public BackTestMode BackTestMode { get; set; }

        /// <summary>
        ///     Gets or sets the end date for a backtest.
        /// </summary>
        public DateTime BackTestTo { get; set; }

        /// <summary>
        ///     Gets or sets the background color in the chart.
        /// </summary>
        public Color BackColor { get; set; }

        /// <summary>
        ///     Gets and sets the background color for a particular chart bar.
        /// </summary>
        public Data.ColorSeries BackColorSeries { get; set; }

        /// <summary>
        ///     Gets or sets the background color across all panels of the chart.
        /// </summary>
        public Color BackColorAll { get; set; }

        /// <summary>
        ///     Gets and sets the background color across all panels for a particular chart bar.
        /// </summary>
        public Data.ColorSeries BackColorAllSeries { get; set; }

        /// <summary>
        ///     Gets or sets the bar color for the strategy-primary data series.
        /// </summary>
        public Color BarColor { get; set; }

        /// <summary>
        ///     Used to specify the bar color for a particular chart bar.
        /// </summary>
        public Data.ColorSeries BarColorSeries { get; set; }

        /// <summary>
        ///     Gets the primary bars of the strategy.
        /// </summary>
        /// <returns> A bars object. </returns>
        public Data.Bars Bars { get; private set; }

        /// <summary>
        /// Gets all bars series used by the strategy.
        /// </summary>
        public Data.Bars[] BarsArray { get; private set; }

        /// <summary>
        /// Gets or sets the text displayed for the bars.
        /// </summary>
        public string BarsDisplayText { get; set; }

        /// <summary>
        /// Gets the index of the bars series which is currently being processed.
        /// </summary>
        public int BarsInProgress { get; private set; }

        /// <summary>
        /// Gets the primary BarsPeriod assigned to the Strategy.
        /// </summary>
        public Data.Period BarsPeriod { get; private set; }

        public Parameter BarsPeriodParameter { get; set; }

        /// <summary>
        /// Gets or sets the BarsPeriods that are assigned to the Strategy.
        /// Index 0 of the Array represents the primary BarsPeriod.
        /// </summary>
        public Data.Period[] BarsPeriods { get; set; }

        /// <summary>
        /// Gets or sets the required number of bars the Strategy needs to operate properly.
        /// </summary>
        public virtual int BarsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether calculations are processed only as the bar closes.
        /// </summary>
        public virtual bool CalculateOnBarClose { get; set; }

        /// <summary>
        /// Gets or sets the color of the candle outline plot for candlestick charts.
        /// </summary>
        public Color CandleOutlineColor { get; set; }

        /// <summary>
        /// Gets or sets a ColorSeries which allows you to dynamically set the candlestick outline color on a bar by bar basis
        /// </summary>
        public Data.ColorSeries CandleOutlineColorSeries { get; set; }

        /// <summary>
        ///     Gets or sets a value that indicates if pending entry orders should be cancelled once
        ///     a strategy is disabled.
        /// </summary>
        public bool CancelEntryOrdersOnDisable { get; set; }

        /// <summary>
        ///     Gets or sets a value that indicates if pending exit orders should be cancelled once
        ///     a strategy is disabled.
        /// </summary>
        public bool CancelExitOrdersOnDisable { get; set; }

        /// <summary>
        ///     Gets or sets a category that can be used determine the natural grouping of a strategy.
        /// </summary>
        public Category Category { get; set; }

        /// <summary>
        ///     Gets the ChartControl of the strategy.
        /// </summary>
        public Gui.Chart.ChartControl ChartControl { get; private set; }

        /// <summary>
        ///     Returns the chart bar close prices.
        /// </summary>
        /// <returns> An indexed series of bar close prices (BarsPeriod mapped). </returns>
        public Data.IDataSeries Close { get; private set; }

        public Data.IDataSeries[] Closes { get; private set; }

        public ConnectionLossHandling ConnectionLossHandling { get; set; }

        /// <summary>
        ///     Gets the total number of bars.
        /// </summary>
        public int Count { get; private set; }

        /// <summary>
        ///     Gets the current bar number of BarsPeriod.
        /// </summary>
        public int CurrentBar { get; private set; }

        public int[] CurrentBarArray { get; private set; }

        public int[] CurrentBars { get; private set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the data series can be configured by the user.
        /// </summary>
        public bool DataSeriesConfigurable { get; set; }

        public int Days2Load { get; set; }

        /// <summary>
        /// Gets a strategy's DefaultInput.
        /// </summary>
        public Data.IDataSeries DefaultInput { get; private set; }

        /// <summary>
        /// Gets or sets the DefaultQuantity.
        /// </summary>
        public int DefaultQuantity { get; set; }

        public int DisconnectDelaySeconds { get; set; }

        /// <summary>
        ///     Gets a value indicating if the strategy has been disposed.
        /// </summary>
        public bool Disposed { get; private set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the strategy is enabled.
        /// </summary>
        public virtual bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the number of entries allowed per direction.
        /// </summary>
        public int EntriesPerDirection { get; set; }

        /// <summary>
        ///     Gets or sets the entry handling behavior of triggered orders.
        /// </summary>
        public EntryHandling EntryHandling { get; set; }

        public bool ExcludeTradeHistoryInBacktest { get; set; }

        /// <summary>
        ///     Gets the ExecutionCollection of the strategy.
        /// </summary>
        public Cbi.ExecutionCollection Executions { get; private set; }

        /// <summary>
        ///     Gets or sets a value that indicates if an outstanding position should be liquidated on the close.
        /// </summary>
        public bool ExitOnClose { get; set; }

        /// <summary>
        ///     Gets or sets the number of seconds before the close when the position should be liquidated.
        /// </summary>
        public int ExitOnCloseSeconds { get; set; }

        /// <summary>
        ///     Gets or sets a value used as the fill type for execution simulations.
        /// </summary>
        public FillType FillType { get; set; }

        /// <summary>
        ///     Gets or sets the serializable form of the fill type.
        /// </summary>
        public string FillTypeSerializable { get; set; }

        /// <summary>
        ///     Gets a value that indicates if this is the first incoming tick of the bar.
        /// </summary>
        public bool FirstTickOfBar { get; private set; }

        public int FirstVisibleBar { get; private set; }

        public virtual bool ForceMaximumBarsLookBack256 { get; set; }

        /// <summary>
        ///     Returns the chart bar high prices.
        /// </summary>
        /// <returns> An indexed series of bar high prices (BarsPeriod mapped). </returns>
        public Data.IDataSeries High { get; private set; }

        public Data.IDataSeries[] Highs { get; private set; }

        public bool Historical { get; private set; }

        public string Id { get; set; }

        public bool IgnoreOverFill { get; set; }

        public bool IncludeCommission { get; set; }

        /// <summary>
        ///     Gets the collection of indicators applied to the current strategy.
        /// </summary>
        public Indicator.IndicatorCollection Indicators { get; private set; }

        public bool InheritRunning { get; set; }

        protected bool InInitialize { get; private set; }

        /// <summary>
        ///     Gets the input data series of the primary BarsPeriod.
        /// </summary>
        /// <returns> Data requested if available </returns>
        public Data.IDataSeries Input { get; private set; }

        /// <summary>
        ///     Gets the input data series of all bars series.
        /// </summary>
        /// <returns> Data requested if available </returns>
        public Data.IDataSeries[] Inputs { get; private set; }

        /// <summary>
        ///     Gets or sets the primary Instrument.
        /// </summary>
        /// <returns> An instrument object. </returns>
        public Cbi.Instrument Instrument { get; set; }

        public string InstrumentOrInstrumentList { get; set; }

        /// <summary>
        ///     Gets all the instruments for individual bars series.
        /// </summary>
        public Cbi.Instrument[] Instruments { get; private set; }

        /// <summary>
        ///     Gets a value indicating if the strategy is a NinjaScript.
        /// </summary>
        public bool IsNinjaScript { get; private set; }

        /// <summary>
        ///     Gets or sets the value that specifies the size of the list of optimization results.
        /// </summary>
        public int KeepBestResults { get; set; }

        public int LastVisibleBar { get; private set; }

        /// <summary>
        ///     Gets the lead indicator of the strategy.
        /// </summary>
        public virtual Indicator.IndicatorBase LeadIndicator { get; private set; }

        public Cbi.LifeTimeStatus LifeTime { get; private set; }

        /// <summary>
        ///     Returns the chart bar low prices.
        /// </summary>
        /// <returns> An indexed series of bar low prices (BarsPeriod mapped). </returns>
        public Data.IDataSeries Low { get; private set; }

        public Data.IDataSeries[] Lows { get; private set; }

        public virtual Data.MaximumBarsLookBack MaximumBarsLookBack { get; set; }

        public int MaxProcessedEvents { get; set; }

        public int MaxRestartAttempts { get; set; }

        public int MaxRestartMinutes { get; set; }

        /// <summary>
        ///     Returns the chart bar medians (low + high)/2.
        /// </summary>
        /// <returns> An indexed series of bar medians (BarsPeriod mapped). </returns>
        public Data.IDataSeries Median { get; private set; }

        public Data.IDataSeries[] Medians { get; private set; }

        public bool MultiThreadSupport { get; set; }

        public string Name { get; set; }

        /// <summary>
        ///     Returns the chart bar open prices.
        /// </summary>
        /// <returns> An indexed series of bar open prices (BarsPeriod mapped). </returns>
        public Data.IDataSeries Open { get; private set; }

        public Data.IDataSeries[] Opens { get; private set; }

        public OptimizationMethod OptimizationMethod { get; set; }

        public string OptimizationMethodSerializable { get; set; }

        /// <summary>
        ///     Gets or sets the value that specifies the period length of the optimization.
        /// </summary>
        public int OptimizationPeriod { get; set; }

        /// <summary>
        ///     Gets or sets the value that specifies the OptimizationType.
        /// </summary>
        public OptimizationType OptimizationType { get; set; }

        public string OptimizationTypeSerializable { get; set; }

        public bool OptimizeDataSeries { get; set; }

        /// <summary>
        ///     The OrderCollection used for storing all orders of this strategy instance.
        /// </summary>
        /// <returns> Data requested if available </returns>
        public Cbi.OrderCollection Orders { get; private set; }

        public ParameterCollection Parameters { get; set; }

        public SystemPerformance Performance { get; private set; }

        public double PerformanceValue { get; set; }

        public Cbi.Position Position { get; private set; }

        public Cbi.Position[] Positions { get; private set; }

        /// <summary>
        ///     Gets or sets the quantity selection mode.
        /// </summary>
        public QuantityType QuantityType { get; set; }

        /// <summary>
        ///     Gets or sets the realtime data error handling behavior.
        /// </summary>
        public RealtimeErrorHandling RealtimeErrorHandling { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the strategy requires bars.
        /// </summary>
        public bool RequiresBars { get; set; }

        public int RestartDelaySeconds { get; set; }

        /// <summary>
        ///     Gets or sets whether the strategy is running.
        /// </summary>
        public bool Running { get; set; }

        /// <summary>
        ///     Gets or sets internal field for persisting the strategy settings.
        /// </summary>
        public string SessionData { get; set; }

        /// <summary>
        ///     Gets or sets the slippage in terms of tick amount.
        /// </summary>
        public double Slippage { get; set; }

        public bool SpreadFeeds { get; set; }

        /// <summary>
        ///     Gets or sets the time at which the strategy was last started.
        /// </summary>
        public DateTime StartedAt { get; set; }

        /// <summary>
        ///     Gets or sets the target/stop evaluation behavior of triggered orders.
        /// </summary>
        public StopTargetHandling StopTargetHandling { get; set; }

        /// <summary>
        ///     Gets or sets the time at which the strategy was last stopped.
        /// </summary>
        public DateTime StoppedAt { get; set; }

        /// <summary>
        ///     Gets the collection of child strategies.
        /// </summary>
        public StrategyCollection Strategies { get; private set; }

        /// <summary>
        ///     Gets the collection of all child strategies, recursively.
        /// </summary>
        public StrategyCollection StrategiesRecursive { get; private set; }

        /// <summary>
        ///     Gets a data storage mechanism for custom Strategy requirements.
        /// </summary>
        public StrategyData StrategyData { get; private set; }

        /// <summary>
        ///     Gets or sets a value that specifies how a strategy should treat positions that were not opened by the strategy.
        /// </summary>
        public StrategySync StrategySync { get; set; }

        /// <summary>
        ///     Gets or sets a value that indicates if the account position is synchronized.
        /// </summary>
        public bool SyncAccountPosition { get; set; }

        /// <summary>
        ///     Gets the primary underlying instrument tick size.
        /// </summary>
        public double TickSize { get; private set; }

        /// <summary>
        ///     Gets or sets the amount of elapsed time it took to run the backtest.
        /// </summary>
        public TimeSpan TimeElapsedBackTest { get; set; }

        /// <summary>
        /// Gets or sets the amount of elapsed time it took to complete optimization process.
        /// </summary>
        public TimeSpan TimeElapsedOptimizer { get; set; }

        /// <summary>
        ///     Gets the chart bar times.
        /// </summary>
        public Data.ITimeSeries Time { get; private set; }

        public Data.ITimeSeries[] Times { get; private set; }

        /// <summary>
        ///     Gets or sets the TimeInForce.
        /// </summary>
        public Cbi.TimeInForce TimeInForce { get; set; }

        /// <summary>
        ///     Gets a value that indicates if this strategy is a top level strategy.
        /// </summary>
        public bool TopLevel { get; private set; }

        /// <summary>
        ///     Returns the chart bar typicals ((low + high + close)/3).
        /// </summary>
        /// <returns> An indexed series of bar typicals (BarsPeriod mapped). </returns>
        public Data.IDataSeries Typical { get; private set; }

        public Data.IDataSeries[] Typicals { get; private set; }

        public bool Unmanaged { get; set; }

        /// <summary>
        ///     Gets or sets internal field for persisting the strategy settings.
        /// </summary>
        public XmlDocument UserData { get; set; }

        /// <summary>
        ///     Gets or sets a user defined link object.
        /// </summary>
        public object UserLink { get; set; }

        public double Variable0 { get; set; }

        public double Variable1 { get; set; }

        public double Variable2 { get; set; }

        public double Variable3 { get; set; }

        public double Variable4 { get; set; }

        public double Variable5 { get; set; }

        public double Variable6 { get; set; }

        public double Variable7 { get; set; }

        public double Variable8 { get; set; }

        public double Variable9 { get; set; }

        /// <summary>
        ///     Returns the chart bar volumes.
        /// </summary>
        /// <returns> An indexed series of bar volumes (BarsPeriod mapped). </returns>
        public Data.IDataSeries Volume { get; private set; }

        public Data.IDataSeries[] Volumes { get; private set; }

        /// <summary>
        ///     Returns the chart bar weighted price ((low + high + close + close)/4).
        /// </summary>
        /// <returns> An indexed series of bar weighted price (BarsPeriod mapped). </returns>
        public Data.IDataSeries Weighted { get; private set; }

        public Data.IDataSeries[] Weighteds { get; private set; }

        /// <summary>
        ///     Gets or sets the test period.
        /// </summary>
        public int TestPeriod { get; set; }

        public bool TraceOrders { get; set; }

        /// <summary>
        ///     Gets or sets the number of seconds to wait for a cancellation confirmation.
        /// </summary>
        public int WaitOnCancelConfirmationSeconds { get; set; }

        /// <summary>
        /// Gets or sets the number of seconds to wait for order synchronization.
        /// </summary>
        public int WaitOnSyncOrderSeconds { get; set; }

        /// <summary>
        ///     Gets or sets a setting which determines whether to wait for the closing OCO bracket.
        /// </summary>
        public bool WaitForOcoClosingBracket { get; set; }

        /// <summary>
        ///     Gets or sets the rendering priority z-order.
        /// </summary>
        public int ZOrder { get; set; }

        /// <summary>
        ///     Gets the draw objects of the strategy.
        /// </summary>
        public Gui.Chart.IDrawObjects DrawObjects { get; private set; }

        /// <summary>
        /// Occurs when the status of the strategy changes.
        /// </summary>
        public event StatusChangedEventHandler StatusChanged;
    }
}
