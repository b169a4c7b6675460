/*
 * Turns bar history from a contract-info object into a candlestick price series with an optional
 * volume histogram. Assigning ContractInfo registers the series as that object's data consumer and
 * calls Reload. Reload pulls the cached bars for the current timeframe and passes them to
 * HistoryChanged. HistoryChanged hands each batch to a nested DataHostess subclass chosen by the
 * change mode: insert replaces everything, append adds a tail, update rewrites the last bar. Each
 * subclass filters intraday bars by the trading session and raises a series-changed notification.
 * RequestData records each request type on a stack, and CheckLoadingResult reads that stack to
 * fall back between bar-count and start-date requests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Threading;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Classes;
using DataSeries = BRIRETO.Clients.Charts.Details.DataSeries;

namespace BRIRETO.Clients.Charts.TimeSeries
{
    #region Base History series - candlestick report

    /// <summary>
    /// Candlestick series fed with bars by a GeneralContractInfo, to which it registers as an
    /// IDataConsumer. Its timeframe is either the chart's or its own fixed one, selected by
    /// HistorySeriesTimeframe.
    /// </summary>
    [TimeSeries("History", "", "Data", AreaScale.Price)]
    [Localized]
    public class HistoryTimeSeries : TimeSeriesBase, IDataConsumer
    {
        /// <summary>
        /// Holds the pending request stack, the start date, the bar count wanted and the last
        /// subscription time used by the loading methods below.
        /// </summary>
        private readonly ChartContinuesLoadingState _loadingState = new();
        private GeneralContractInfo _contractInfo;
        private SessionTime _session = new();

        //candlesticks
        private StoredColor _bullishCandle = System.Drawing.Color.Green;
        private StoredColor _bearishCandle = System.Drawing.Color.Red;
        private int _transparency = 5;
        private string _symbol = string.Empty;
        private string _baseSymbol = string.Empty;
        private Timeframe _timeframe;
        private HistorySeriesTimeframe _historySeriesTimeframe = new();
        private AxisType _histogramAxis;
        private StoredColor _histogramColor = System.Drawing.Color.Blue;
        private StoredColor _histogramNumbersColor = System.Drawing.Color.White;
        /// <summary>
        /// When true, incoming history is ignored until the series has an AreaProfile. DeepClone
        /// sets it to false so a detached clone still accepts bars.
        /// </summary>
        private bool _chartAssigned = true;
        /// <summary>
        /// Each instance takes its own id from DataHub at construction, and RecalcClone gives every
        /// clone a fresh one.
        /// </summary>
        private int _ConsumerID = DataHub.Instance.GetConsumerID();

        internal ChartContinuesLoadingState LoadingState
        {
            get { return _loadingState; }
        }

        /// <summary>
        /// Builds a new candlestick StockDataSeries over the High, Low, Open and Close fields on
        /// every read, so callers never share an instance.
        /// </summary>
        protected internal override DataSeries[] DefaultSubseries
        {
            get
            {
                var s = new ChartStyle(SeriesChartType.CandleStick, System.Drawing.Color.Black);
                return new DataSeries[] { new StockDataSeries(this, "High,Low,Open,Close", s) };
            }
        }

        /// <summary>
        /// Names are compared upper-cased, so "volume" and "Volume" both map to the volume
        /// subseries. A null or empty name yields a reference with subseries index -1. Any other
        /// name goes to the base lookup.
        /// </summary>
        public override SeriesReference GetReference(string SeriesName)
        {
            if (SeriesName?.ToUpper() == "VOLUME")
            {
                return new SeriesReference(MainSeries, (int)StockPoint.Subseries.Volume);
            }

            if (SeriesName?.ToUpper() == "TICKS")
            {
                return new SeriesReference(MainSeries, (int)StockPoint.Subseries.Ticks);
            }

            if (string.IsNullOrEmpty(SeriesName))
            {
                return new SeriesReference(MainSeries, -1);
            }

            return base.GetReference(SeriesName);
        }

        #region Logic properties - Trading Session selection. ApplyTimeZone is set accordingly 

        [XmlSerializable]
        [DefaultValue(typeof(SessionTime), "24 hours")]
        [Description("Describes a filter of visible bars")]
        public SessionTime Session
        {
            get => _session;
            set
            {
                // A series that is not initialized yet, or has no bars, only stores the new
                // session, because there is nothing loaded to refilter.
                bool firstTime = !Initialized || MainSeries.Count == 0;
                if (AreaProfile != null)
                {
                    // Binds the session to the current contract so its filtering can use that
                    // contract's data.
                    value.ContractInfo = ContractInfo;
                }

                _session = value;
                if (firstTime || AreaProfile == null)
                {
                    return;
                }

                // The session filter is applied only while bars are placed, so changing it needs a
                // full reload.
                Reload();
                OnSessionTimeChanged();
            }
        }

        internal bool ShowOpenTimes
        {
            // Open times are never shown on daily timeframes, whatever the profile says.
            get { return !CurrentTimeframe.IsDaily && Profile.ShowOpenTimes; }
        }

        #endregion

        #region Logic properties - Candlestick options

        [XmlSerializable]
        [DisplayName("Bullish")]
        [Category("Candlestick")]
        [DefaultValue(typeof(StoredColor), "Green")]
        [Description("Body color of bullish candlesticks")]
        public StoredColor BullishCandle
        {
            get => _bullishCandle;
            set
            {
                _bullishCandle = value;
                OnStyleChanged();
            }
        }

        [XmlSerializable]
        [DisplayName("Bearish")]
        [Category("Candlestick")]
        [DefaultValue(typeof(StoredColor), "Red")]
        [Description("Body color of bearish candlesticks")]
        public StoredColor BearishCandle
        {
            get => _bearishCandle;
            set
            {
                _bearishCandle = value;
                OnStyleChanged();
            }
        }

        [XmlSerializable]
        [DisplayName("Transparency, %")]
        [Category("Candlestick")]
        [DefaultValue(5)]
        [Description("Body transparency of candlesticks, %")]
        public int Transparency
        {
            get => _transparency;
            set
            {
                // Values outside 0..100 are ignored silently: the old value stays and no style
                // change is raised.
                if (value < 0 || value > 100)
                {
                    return;
                }

                _transparency = value;
                OnStyleChanged();
            }
        }

        internal int BackgroundAlpha
        {
            // Maps transparency percent to an alpha byte. For example, 5% gives (100 - 5) * 2.55 =
            // 242.25, truncated to 242; 0% gives 255 and 100% gives 0.
            get { return (int)((100 - Transparency) * 2.55); }
        }

        #endregion

        public override string Title
        {
            get
            {
                // Falls back to the localized word History when no contract is attached. A series
                // with its own timeframe appends it in parentheses.
                string s = IsContractInfoAvailable ? ContractInfo.Symbol : "History".Localize();

                if (!HistorySeriesTimeframe.ChartWide)
                {
                    s += $"({HistorySeriesTimeframe.Timeframe})";
                }

                return s;
            }
        }

        /// <summary>
        /// The initializer sets properties in order. Setting ContractInfo reloads bars and
        /// registers the clone as a consumer before Session is assigned. _chartAssigned = false
        /// lets the clone accept data without an area.
        /// </summary>
        public HistoryTimeSeries DeepClone(GeneralContractInfo newContractInfo) =>
            new()
            {
                CurrentTimeframe = CurrentTimeframe,
                _chartAssigned = false,
                Profile = Profile,
                ContractInfo = newContractInfo,
                Session = Session
            };

        internal override TimeSeriesBase RecalcClone(bool enforcedClone)
        {
            var ts = (HistoryTimeSeries)base.RecalcClone(enforcedClone);

            // Colors are cast to Color and assigned back, so each clone gets its own StoredColor
            // values rather than the source's fields.
            ts._bearishCandle = (Color)_bearishCandle;
            ts._bullishCandle = (Color)_bullishCandle;
            ts._transparency = _transparency;
            ts._ConsumerID = DataHub.Instance.GetConsumerID();

            ts._histogramColor = (Color)_histogramColor;
            ts._histogramNumbersColor = (Color)_histogramNumbersColor;
            if (_historySeriesTimeframe != null)
            {
                ts._historySeriesTimeframe = _historySeriesTimeframe.DeepClone();
            }

            if (_session != null)
            {
                // The clone gets a new session of the same type, bound to the clone's own contract
                // rather than the source's.
                ts._session = new SessionTime(_session.Type);
                ts.Session.ContractInfo = ts.ContractInfo;
            }

            return ts;
        }

        internal void Reload()
        {
            // DateTime.MaxValue marks that no subscription start is pending.
            LoadingState.LastSubscriptionTime = DateTime.MaxValue;

            // A cleared series raises an Insert change with count 0 only if it actually held
            // points, so listeners redraw the empty state.
            bool hadPoints = HasPoints;
            ClearAll();
            if (hadPoints)
            {
                RaiseSeriesChanged(DataChangedMode.Insert, 0);
            }

            if (ContractInfo == null)
            {
                return;
            }

            Timeframe tf = CurrentTimeframe;
            bool isProcessed = false;
            // Only bars already cached by the contract for the current timeframe are used here.
            // Nothing is requested from the server.
            BarList bl = ContractInfo.History.Get(tf);
            if (bl.Count > 0)
            {
                HistoryChanged(bl, DataChangedMode.Insert, ref isProcessed);
            }
        }

        [Browsable(false)]
        public bool IsContractInfoAvailable
        {
            get { return _contractInfo != null; }
        }

        public override GeneralContractInfo ContractInfo
        {
            get => _contractInfo;
            set
            {
                // Reassigning the same non-null contract is a no-op. A null assignment always runs
                // on, to detach the old contract.
                if (value != null && _contractInfo == value)
                {
                    return;
                }

                _contractInfo?.RemoveDataConsumer(this);
                if (_contractInfo != value)
                {
                    // On a new contract, the symbol and base symbol are copied so the Symbol and
                    // BaseSymbol getters still work after the contract is later reset. On null,
                    // only the symbol is cleared.
                    if ((_contractInfo = value) != null)
                    {
                        _symbol = _contractInfo.Symbol;
                        _baseSymbol = _contractInfo.BaseSymbol;
                    }
                    else
                    {
                        _symbol = string.Empty;
                    }

                    if (AreaProfile != null)
                    {
                        AreaProfile.Title = string.Empty;
                    }
                }

                if (value != null && _session != null)
                {
                    _session.ContractInfo = value;
                }

                // Detaching stops here: no reload, no consumer registration and no change event.
                if (value == null)
                {
                    return;
                }

                // Bars are loaded before the series registers for updates, and OnChanged then
                // reports an Insert.
                Reload();
                value.AddDataConsumer(this);
                OnChanged(DataChangedMode.Insert);
            }
        }

        internal void RequestData(ChartContinuesLoadingState.RequestType requestType)
        {
            if (!IsContractInfoAvailable)
            {
                return;
            }

            // The type is pushed before any request is sent, so CheckLoadingResult can see it even
            // if the request throws.
            _loadingState.RequestHistory.Push(requestType);

            switch (requestType)
            {
                case ChartContinuesLoadingState.RequestType.rtTime:
                    RequestData(_loadingState.StartDate);
                    break;
                case ChartContinuesLoadingState.RequestType.rtBars:
                    if (MainSeries.Count < _loadingState.BarsNeeded)
                    {
                        try
                        {
                            // Asks only for the missing bars, for example BarsNeeded 500 with 320
                            // loaded requests 180. Any exception falls back to a start-date
                            // request.
                            RequestData(_loadingState.BarsNeeded - MainSeries.Count);
                        }
                        catch
                        {
                            RequestData(_loadingState.StartDate);
                        }

                    }

                    break;
            }
        }

        public void RequestData(DateTime dtStart)
        {
            // DateTime.MaxValue means no start date, so nothing is requested.
            if (!IsContractInfoAvailable || dtStart == DateTime.MaxValue)
            {
                return;
            }

            int maxPointsCount = ChartConfig.MaxPointCount - MainSeries.Count;
            if (maxPointsCount <= 0)
            {
                return;
            }

            // Limits the time span to what the remaining capacity can hold. For example, 1000 free
            // points at 5 minutes give 1000 * 5 / 1440 ≈ 3.47 days, so a start 10 days back moves
            // to about 3.47 days ago. Timeframes with 0 minutes are not limited.
            if (Minutes > 0)
            {
                double maxDays = maxPointsCount * Minutes / 1440;
                double historyDays = (DateTime.Now - dtStart).TotalDays;
                if (maxDays < historyDays)
                {
                    dtStart = DateTime.Now.AddDays(-maxDays);
                }
            }

            ContractInfo.RequestHistory(dtStart, CurrentTimeframe);
        }

        public void RequestData(int amount)
        {
            if (!IsContractInfoAvailable)
            {
                return;
            }

            int leftBarCount = ChartConfig.MaxPointCount - MainSeries.Count;
            if (leftBarCount <= 0)
            {
                return;
            }

            // Requests at most the remaining capacity: 300 free points and an amount of 500
            // request 300.
            int count = leftBarCount > amount
                ? amount
                : leftBarCount;

            ContractInfo.RequestHistory(count, CurrentTimeframe);
        }

        #region HistoryTimeSeries - IDataConsumer members

        public void HistoryChanged(BarList newBars, DataChangedMode mode, ref bool isProcessed)
        {
            // An area-bound series with no AreaProfile is not attached to a chart yet, so
            // isProcessed stays false and the bars are ignored.
            if (_chartAssigned && AreaProfile == null)
            {
                return;
            }

            isProcessed = true;
            LastUpdate = DateTime.Now;
            // Modes with no matching hostess give null and place nothing, but the batch still
            // counts as processed and LastUpdate still advances.
            DataHostess.AskHostess(this, newBars, mode)?.SeatingData();
        }

        #endregion

        #region Data properties

        [XmlSerializable][Browsable(false)]
        public string Symbol
        {
            get => _contractInfo != null ? _contractInfo.Symbol : _symbol;
            set
            {
                // Setting a symbol by name detaches the contract without reloading, so the getter
                // then returns the stored string.
                ResetContractInfo();
                _symbol = value;
            }
        }

        internal void ResetContractInfo()
        {
            _contractInfo?.RemoveDataConsumer(this);
            _contractInfo = null;
        }

        [XmlSerializable][Browsable(false)]
        public string BaseSymbol
        {
            get => _contractInfo != null ? _contractInfo.BaseSymbol : _baseSymbol;
            set
            {
                ResetContractInfo();
                _baseSymbol = value;
            }
        }

        public override Timeframe CurrentTimeframe
        {
            get => _timeframe;
            set
            {
                // A series with its own timeframe ignores chart-wide changes. TimeframeChanged
                // fires only when the value really changes.
                if (_timeframe == value || !_historySeriesTimeframe.ChartWide)
                {
                    return;
                }

                _timeframe = value;
                TimeframeChanged?.Invoke(this, null);
            }
        }

        [XmlSerializable]
        [DisplayName("Timeframe")]
        [DefaultValue(typeof(HistorySeriesTimeframe), "Chart-wide")]
        public HistorySeriesTimeframe HistorySeriesTimeframe
        {
            get => _historySeriesTimeframe;
            set
            {
                if (_historySeriesTimeframe == value)
                {
                    return;
                }

                _historySeriesTimeframe = value;
                Timeframe prev = _timeframe;
                // Chart-wide mode takes the chart's current timeframe, but only once initialized.
                // Otherwise the previous value is kept.
                if (_historySeriesTimeframe.ChartWide)
                {
                    if (Initialized)
                    {
                        _timeframe = MainSeries.AssignedArea.Chart.State.Timeframe;
                    }
                }
                else
                {
                    _timeframe = _historySeriesTimeframe.Timeframe;
                }

                // If the effective timeframe did not change, no data is requested and no event is
                // raised.
                if (prev == _timeframe)
                {
                    return;
                }

                if (Initialized)
                {
                    // Requests history starting at the first timestamp of the x-axis master
                    // series, so the bars cover the chart's visible range.
                    IMasterSeries masterSeries = MainSeries.AssignedArea.Chart.AxisX.MasterSeries;
                    if (masterSeries.Count > 0)
                    {
                        RequestData(masterSeries.GetIndex(0).Timestamp);
                    }
                }

                TimeframeChanged?.Invoke(this, null);
            }
        }

        [Browsable(false)]
        private double Minutes
        {
            get => CurrentTimeframe.Minutes;
        }

        #endregion

        #region Logic properties - related to volume histogram visualisation

        [XmlSerializable]
        [DisplayName("Color")]
        [Category("Related Histogram")]
        [DefaultValue(typeof(StoredColor), "Blue")]
        [Description("Color of histogram lines")]
        public StoredColor HistogramColor
        {
            // Color.Transparent is stored to mean "follow the series Color". Setting the histogram
            // color equal to Color stores that marker, and the getter then returns the live series
            // color.
            get => _histogramColor == Color.Transparent ? Color : _histogramColor;
            set
            {
                if (value == Color)
                {
                    value = Color.Transparent;
                }

                if (_histogramColor != value)
                {
                    _histogramColor = value;
                    OnStyleChanged();
                }
            }
        }

        [XmlSerializable]
        [DisplayName("Numbers")]
        [Category("Related Histogram")]
        [DefaultValue(typeof(StoredColor), "White")]
        [Description("Color of histogram volume numbers")]
        public StoredColor HistogramNumbersColor
        {
            get => _histogramNumbersColor;
            set
            {
                if (value != _histogramNumbersColor)
                {
                    _histogramNumbersColor = value;
                    OnStyleChanged();
                }
            }
        }

        [XmlSerializable]
        [DisplayName("Side")]
        [Category("Related Histogram")]
        [DefaultValue(AxisType.Right)]
        [Description("Side of attachement")]
        public AxisType HistogramAxis
        {
            get => _histogramAxis;
            set
            {
                if (value != _histogramAxis)
                {
                    _histogramAxis = value;
                    OnStyleChanged();
                }
            }
        }

        #endregion

        public event EventHandler TimeframeChanged;

        [Browsable(false)]
        internal StockDataSeries MainSeries { get { return base.MainSeries as StockDataSeries; } }

        protected internal override void RefreshInternal(DataChangedMode mode)
        {
            if (mode == DataChangedMode.Insert)
            {
                Reload();
            }
        }

        public override void Delete()
        {
            ContractInfo = null;
            base.Delete();
        }

        [Browsable(false)]
        public double LastClose
        {
            get
            {
                StockPoint lp = MainSeries.LastVisible;
                // With no visible bar, falls back to the contract's last price.
                return lp != null ? lp.Close : ContractInfo.LastPrice;
            }
        }

        #region Logic property - actually, when reproducing history in real-time no new bar is included unless the old one is fully completed

        internal bool IsCompleteBar
        {
            get
            {
                // Only completed non-time bars are reported. Empty series, time-based, momentum
                // and unknown units always give false.
                if (MainSeries.Count == 0)
                {
                    return false;
                }

                if (CurrentTimeframe.IsTimeBased)
                {
                    return false;
                }

                var lastIndex = MainSeries.LastVisible;
                switch (CurrentTimeframe.Unit)
                {
                    case BarUnit.Ticks:
                        // Tick bars are complete when the last bar's volume (for volume-based
                        // frames) or tick count reaches exactly Size.
                        return CurrentTimeframe.IsVolumeBased
                            ? lastIndex.Volume == CurrentTimeframe.Size
                            : lastIndex.Ticks == CurrentTimeframe.Size;

                    case BarUnit.Momentum:
                        return false;
                    case BarUnit.Range:
                        // The range is measured in ticks. For example, High 101.00, Low 100.50 and
                        // TickSize 0.25 give 2, so with Size 2 the bar is complete by the 1E-9
                        // equality test. A larger range also counts as complete.
                        var lineSize = (lastIndex.High - lastIndex.Low) / ContractInfo.TickSize;
                        if (lineSize > CurrentTimeframe.Size)
                        {
                            return true;
                        }

                        return GFTools.EqualDouble(lineSize, CurrentTimeframe.Size, 1E-9);
                    default:
                        return false;
                }
            }
        }

        #endregion

        internal override Task CreateRecalcTask()
        {
            return new HistoryRootTask(this);
        }

        #region IDataConsumer component

        [Browsable(false)]
        public int ConsumerID
        {
            get => _ConsumerID;
        }

        #endregion

        #region Logic properties - related to volume histogram visualisation

        [Browsable(false)]
        public bool HistogramUsing
        {
            // True only when the area has a profile and that profile shows the histogram.
            get { return AreaProfile?.Profile != null && AreaProfile.Profile.HistogramVisible; }
        }

        public event EventHandler HistogramUsingChanged;

        internal void RaiseHistogramUsingChanged()
        {
            HistogramUsingChanged?.Invoke(this, null);
        }

        #endregion

        internal void CheckLoadingResult()
        {
            Stack<ChartContinuesLoadingState.RequestType> history = _loadingState.RequestHistory;
            StockDataSeries mainSeries = MainSeries;

            // Does nothing until at least one request was recorded and the main series exists.
            if (history == null || history.Count < 1 || mainSeries == null)
            {
                return;
            }

            // Only the newest request decides the next step. The stack is not popped here, so
            // earlier types stay visible to the Contains guards.
            ChartContinuesLoadingState.RequestType lastRequestType = history.Peek();

            switch (lastRequestType)
            {
                // After a bar-count request, a start-date request follows once, and only if no
                // bars loaded, or the first bar starts later than StartDate.
                case ChartContinuesLoadingState.RequestType.rtBars when !history.Contains(ChartContinuesLoadingState.RequestType.rtTime):
                    if (mainSeries.Count == 0 || mainSeries.GetIndex(0) == null || _loadingState.StartDate < mainSeries.GetIndex(0).RawTimestamp)
                    {
                        RequestData(ChartContinuesLoadingState.RequestType.rtTime);
                    }
                    break;
                // After a start-date request, a bar-count request follows once, and only if fewer
                // than BarsNeeded bars arrived.
                case ChartContinuesLoadingState.RequestType.rtTime when !history.Contains(ChartContinuesLoadingState.RequestType.rtBars):
                    if (mainSeries.Count < _loadingState.BarsNeeded)
                    {
                        RequestData(ChartContinuesLoadingState.RequestType.rtBars);
                    }

                    break;
            }
        }

        internal void RefreshContractInfo(DateTime dtStart, Timeframe timeframe)
        {
            // Recorded as a time request so CheckLoadingResult treats the refresh like RequestData
            // with a start date.
            LoadingState.RequestHistory.Push(ChartContinuesLoadingState.RequestType.rtTime);
            ContractInfo.Refresh(dtStart, timeframe);
        }

        /// <summary>
        /// Base of the strategies that place a batch of bars into the main series. Bars is settable
        /// because session filtering replaces the list.
        /// </summary>
        private abstract class DataHostess
        {
            protected HistoryTimeSeries History { get; }

            protected BarList Bars { get; set; }

            protected DataHostess(HistoryTimeSeries history, BarList bars)
            {
                History = history;
                Bars = bars;
            }

            public static DataHostess AskHostess(HistoryTimeSeries history, BarList bars, DataChangedMode mode)
            {
                // AddTrail appends, UpdateLast rewrites the final bar, Insert replaces the whole
                // series. Other modes have no strategy.
                return mode switch
                {
                    DataChangedMode.AddTrail => new TailHostest(history, bars),
                    DataChangedMode.UpdateLast => new LastHostess(history, bars),
                    DataChangedMode.Insert => new InsertHostess(history, bars),
                    _ => null,
                };
            }

            public abstract void SeatingData();

            protected double Minutes { get { return History.Minutes; } }

            protected StockDataSeries StockSeries { get { return History.MainSeries; } }

            protected SessionTime Session { get { return History.Session; } }

            protected void UpdateLastBar(Bar bar)
            {
                StockSeries.UpdateLast(bar);
            }

            protected void AddTrail(BarList bars)
            {
                var points = GetStockPoints(StockSeries, bars);
                StockSeries.AddRange(points);
            }

            protected void RaiseSeriesChanged(DataChangedMode mode, int count)
            {
                History.RaiseSeriesChanged(mode, count);
            }

            private static IEnumerable<StockPoint> GetStockPoints(StockDataSeries series, BarList bars)
            {
                for (int i = 0; i < bars.Count; i++)
                {
                    Bar bar = bars[i];
                    // Iterated lazily, so each point's index is series.Count plus its position in
                    // the batch, read as AddRange consumes the sequence.
                    StockPoint dp = series.CreateEmptyPoint(bar.Time, bar.CloseTimestamp, series.Count + i);
                    CopyBar(bar, dp);
                    yield return dp;
                }
            }

            private static void CopyBar(Bar bar, StockPoint dp)
            {
                dp.Update(bar);
            }

            private class TailHostest : DataHostess
            {
                /// <summary>
                /// Appends bars newer than the last stored point and refreshes the point matching
                /// it.
                /// </summary>
                public TailHostest(HistoryTimeSeries history, BarList bars) : base(history, bars) { }

                public override void SeatingData()
                {
                    var startIndex = 0;

                    if (StockSeries.Count > 0)
                    {
                        // Starts one bar before the IndexOfGreater result (never below 0), so the
                        // bar matching the last stored timestamp survives the session filter.
                        startIndex = Math.Max(0, Bars.IndexOfGreater(StockSeries[StockSeries.Count - 1].Timestamp) - 1);
                    }

                    //skip bars outside of trading session
                    if (Minutes < 1440 && Session != null)
                    {
                        Session.ApplyTimeZone = new ApplyTimeZone(History.Profile.ApplyTimeZone);
                        Bars = Session.Filter(Bars, startIndex);
                        if (StockSeries.Count > 0)
                        {
                            startIndex = Bars.IndexOfGreater(StockSeries[StockSeries.Count - 1].Timestamp);
                        }
                    }
                    else if (StockSeries.Count > 0)
                    {
                        startIndex = Bars.IndexOfGreater(StockSeries[StockSeries.Count - 1].Timestamp);
                    }

                    bool isProcessed = false;
                    int count = StockSeries.Count;
                    // An empty series takes nothing here; it is filled only through Insert. A
                    // start index of -1 also adds nothing.
                    if (StockSeries.Count > 0 && startIndex > -1)
                    {
                        //if the newest bar time coincides with History[last].Timestamp, we need to use update last mode
                        if (startIndex > 0)
                        {
                            // Example: last stored 10:05, bars 10:00, 10:05, 10:10 and 10:15. If
                            // IndexOfGreater gives 2, bar 10:05 updates the last point and 10:10
                            // and 10:15 are appended.
                            isProcessed = StockSeries.UpdateLast(Bars[startIndex - 1]);
                        }

                        //append the rest of new bars skipping equal ones
                        var bl = new BarList();
                        for (int i = startIndex; i < Bars.Count; i++)
                        {
                            bl.Add(Bars[i]);
                        }

                        AddTrail(bl);
                    }

                    // Raised when points were added or the last point changed, with the number of
                    // points added (0 for an update only).
                    if (StockSeries.Count != count || isProcessed)
                    {
                        RaiseSeriesChanged(StockSeries.Count - count);
                    }
                }

                private void RaiseSeriesChanged(int count)
                {
                    RaiseSeriesChanged(DataChangedMode.AddTrail, count);
                }
            }

            private class InsertHostess : DataHostess
            {
                public InsertHostess(HistoryTimeSeries history, BarList bars) : base(history, bars) { }

                /// <summary>
                /// Filters the full list from index 0 for intraday frames, clears the series, then
                /// appends all bars.
                /// </summary>
                public override void SeatingData()
                {
                    int startIndex = 0;

                    if (Minutes < 1440 && Session != null)
                    {
                        Session.ApplyTimeZone = new ApplyTimeZone(History.Profile.ApplyTimeZone);
                        Bars = Session.Filter(Bars, startIndex);
                    }

                    int count = StockSeries.Count;
                    History.ClearAll();

                    AddTrail(Bars);

                    // The count is the net change and can be negative, for example 500 points
                    // replaced by 480 gives -20.
                    RaiseSeriesChanged(StockSeries.Count - count);
                }

                private void RaiseSeriesChanged(int count)
                {
                    RaiseSeriesChanged(DataChangedMode.Insert, count);
                }

            }

            private class LastHostess : DataHostess
            {
                public LastHostess(HistoryTimeSeries history, BarList bars) : base(history, bars) { }

                public override void SeatingData()
                {
                    // Only the newest bar in the batch is used. An empty batch does nothing.
                    if (Bars.Count < 1)
                    {
                        return;
                    }

                    Bar bar = Bars[Bars.Count - 1];
                    if (!InsideSession(bar))
                    {
                        return;
                    }

                    UpdateLastBar(bar);
                    RaiseSeriesChanged();
                }

                private bool InsideSession(Bar bar)
                {
                    // Daily or longer timeframes, or no session, accept every bar. Otherwise the
                    // session checks the bar.
                    return History.Minutes >= 1440 || History.Session == null || History.Session.Check(bar);
                }

                private void RaiseSeriesChanged()
                {
                    // An update never changes the point count, so the count is 0.
                    RaiseSeriesChanged(DataChangedMode.UpdateLast, 0);
                }
            }
        }
    }

    #endregion
}
