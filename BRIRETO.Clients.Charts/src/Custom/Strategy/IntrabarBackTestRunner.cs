/*[C# code]*/
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using System;
using System.Windows.Forms;

using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Profiles;
using System.Collections.Generic;
using BRIRETO.Clients.WinForms.Classes.Global;


namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    /// <summary>
    /// Запускатель бэктеста для сценария разрешения на интрабаре
    /// </summary>
    internal class IntrabarBackTestRunner:QuickBackTestRunner
    {
        /// <summary>
        /// Set only by CreateSimulationContractInfo, so IntrabarTimeframe stays null until the
        /// simulated contract info has been created.
        /// </summary>
        private Timeframe _intrabarTimeframe;

        public IntrabarBackTestRunner(StrategyHostConfig Config, HistoryTimeSeries MasterSeries, ChartPanel Chart, bool withoutLog)
            : base(Config, MasterSeries, Chart, withoutLog)
        {

        }


        /// <summary>
        /// Таймфрейм разрешения на интрабаре
        /// </summary>
        public Timeframe IntrabarTimeframe
        {
            get { return _intrabarTimeframe; }
        }

        /// <summary>
        /// Функция создания информации о симулируемом контракте
        /// </summary>
        protected override ContractInfo CreateSimulationContractInfo(HistoryTimeSeries original)
        {
            // With tick resolution each intrabar is a one-tick bar. Otherwise a minute size is
            // chosen, as computed below.
            if (Config.IntrabarBackTestResolutionTicks)
                _intrabarTimeframe = new Timeframe(BarUnit.Ticks, 1);
            else
            {
                int size = Config.IntrabarBackTestResolution;
                // The configured size is lowered until it divides the chart's minute timeframe
                // evenly, so whole intrabars fit into each chart bar. Example: a 15-minute chart
                // with resolution 4 tests 4 (15 % 4 = 3) and then 3 (15 % 3 = 0), giving 3-minute
                // intrabars. If no size above 1 divides it, 1 is used.
                while (size > 1 && original.CurrentTimeframe.Minutes % size != 0)
                    size--;
                _intrabarTimeframe = new Timeframe(BarUnit.Minutes, size);
            }
            return new IntrabarSimContractInfo(original, IntrabarTimeframe);
        }

        /// <summary>
        /// Функция вызова бэктеста
        /// </summary>
        public override void BackgroundExecution(QuickBackTestRunner prev,
            Control control, ResultCallback callback)
        {
            // Requires that MasterSeries.ContractInfo was built by CreateSimulationContractInfo
            // above.
            IntrabarSimContractInfo simContractInfo = MasterSeries.ContractInfo as IntrabarSimContractInfo;
            // When the chart has no bars, neither the back-test nor the callback is started.
            if (simContractInfo.Data.Count > 0)
            {
                var intrabarData = simContractInfo.IntrabarData;

                // && binds tighter than ||. The run starts at once when cached intrabars already
                // reach back to StartDate or number more than 65536, or whenever the aggregate
                // connection is down. Otherwise intrabar history is requested from StartDate, and
                // the base run starts from the load callback.
                if (intrabarData.Count > 0 &&
                    (intrabarData.First <= StartDate || intrabarData.Count > 65536)
                    || !Global.Client.Connection.Aggregate.IsConnected)
                {
                    base.BackgroundExecution(prev, control, callback);
                }
                else
                    simContractInfo.RequestIntrabarData(StartDate, () => baseBackgroundExecution(prev, control, callback));
                
            }
        }

        /// <summary>
        /// Runs the base back-test; it is passed as the completion callback once intrabar history
        /// has loaded.
        /// </summary>
        private void baseBackgroundExecution(QuickBackTestRunner prev,
            Control control, ResultCallback callback)
        {
            base.BackgroundExecution(prev, control, callback);
        }

        /// <summary>
        /// Класс информации о симулируемом контракте для случая на интрабаре
        /// </summary>
        private class IntrabarSimContractInfo : SimContractInfo, IDataConsumer
        {
            public int ConsumerID { get; } = DataHub.Instance.GetConsumerID();

            /// <summary>
            /// Looked up in DataHub by Contract on every access rather than stored.
            /// </summary>
            private GeneralContractInfo PoolContractInfo
            {
                get
                {
                    return DataHub.Instance[Contract];
                }
            }

            /// <summary>
            /// Starts with the pool's bars for the intrabar timeframe. RequestIntrabarData empties
            /// it, and HistoryChanged refills it when loading finishes.
            /// </summary>
            public readonly BarList IntrabarData;

            private readonly Timeframe _intrabarTimeframe;

            public IntrabarSimContractInfo(HistoryTimeSeries hts, Timeframe intrabarTimeframe)
                : base(hts)
            {
                _intrabarTimeframe = intrabarTimeframe;
                IntrabarData = new BarList(PoolContractInfo.History[intrabarTimeframe]);
            }

            private DateTime _startDate;
            /// <summary>
            /// Set by a request and by every Insert notification, and cleared when an end-of-loading notice
            /// triggers a re-request. HistoryChanged uses it to decide whether loading can stop.
            /// </summary>
            private bool _somethingLoaded;
            internal void RequestIntrabarData(DateTime StartDate, Action callback)
            {
                IntrabarData.Clear();
                _loadedCallback = callback;
                // Subscribes before requesting, so the pool's response reaches HistoryChanged.
                PoolContractInfo.AddDataConsumer(this);
                PoolContractInfo.RequestHistory(StartDate, _intrabarTimeframe);
                _startDate = StartDate;
                _somethingLoaded = true;
            }

            private Action _loadedCallback;
            /// <summary>
            /// -1 means the intrabar and chart cursors have not yet been aligned; NextTick aligns
            /// them on its first call after construction or Reset.
            /// </summary>
            private int _intrabarCursor = -1;
            private int _mainCursor;

            /// <summary>
            /// Each call consumes one intrabar, or one simulated tick of it, into CurrentBar and
            /// publishes that bar. It returns NewBar for the step that opened a chart bar, Update
            /// for later steps and End when either series runs out.
            /// </summary>
            public override SimContractInfo.NextTickStage NextTick()
            {
                if (IntrabarData.Count == 0)
                    return SimContractInfo.NextTickStage.End;

                if (_intrabarCursor == -1)
                {
                    // Alignment starts from whichever series begins later. A -1 from
                    // IndexOfGreater or IndexOfLesser means there is no overlap, so the run ends.
                    if (IntrabarData.First <= Data.First)
                    {
                        _intrabarCursor = IntrabarData.IndexOfGreater(Data.First);
                        if (_intrabarCursor == -1)
                            return SimContractInfo.NextTickStage.End;
                        _mainCursor = 0;
                    }
                    else
                    {
                        _mainCursor = Data.IndexOfLesser(IntrabarData.First);
                        if (_mainCursor == -1)
                            return SimContractInfo.NextTickStage.End;
                        _intrabarCursor = 0;
                    }
                }

                if (_mainCursor >= Data.Count || _intrabarCursor >= IntrabarData.Count)
                    return SimContractInfo.NextTickStage.End;

                var intrabarBar = IntrabarData[_intrabarCursor];
                var mainBar = Data[_mainCursor];
                // CurrentBar is null at the start, after Reset, and after the previous step moved
                // on to the next chart bar.
                bool isNewMainBar = CurrentBar == null;
                if (isNewMainBar)
                {
                    if (SessionTime.Type == SessionTimeType.Custom)
                    {
                        // Under custom session hours, chart bars outside the session are skipped.
                        // The intrabar cursor is then moved to just past the last intrabar that
                        // IndexOfLesser finds before the chart bar's time; a result of -1 gives 0.
                        while (mainBar != null && !SessionTime.Inside(mainBar.Time))
                        {
                            _mainCursor++;
                            if (_mainCursor == Data.Count)
                                return SimContractInfo.NextTickStage.End;
                            mainBar = Data[_mainCursor];
                        }

                        _intrabarCursor = IntrabarData.IndexOfLesser(mainBar.Time) + 1;
                        if (_intrabarCursor >= IntrabarData.Count)
                            return SimContractInfo.NextTickStage.End;
                        intrabarBar = IntrabarData[_intrabarCursor];
                    }

                    // A new bar opens with the chart bar's time and open price and with zero
                    // volume and ticks; later steps accumulate into it.
                    CurrentBar = new Bar(mainBar.Time, mainBar.Open, 0ul, 0);
                }

                // At one-tick resolution each intrabar is added whole as a single trade. CurTick
                // is reset to 0, so every call consumes exactly one intrabar.
                if (_intrabarTimeframe.Unit == BarUnit.Ticks &&
                    _intrabarTimeframe.Size <= 1)
                {
                    LastTradeSize = (long)intrabarBar.Volume;
                    CurrentBar.Volume += (ulong)LastTradeSize;
                    CurrentBar.UpVolume += intrabarBar.UpVolume;
                    CurrentBar.DownVolume += intrabarBar.DownVolume;
                    CurrentBar.Ticks += intrabarBar.Ticks;
                    CurrentBar.UpTicks += intrabarBar.UpTicks;
                    CurrentBar.DownTicks += intrabarBar.DownTicks;
                    CurrentBar.Close = intrabarBar.Close;
                    CurrentBar.High = Math.Max(CurrentBar.High, CurrentBar.Close);
                    CurrentBar.Low = Math.Min(CurrentBar.Low, CurrentBar.Close);
                    _LastPrice = intrabarBar.Close;
                    CurTick = 0;
                }
                else
                    SimulateTick(intrabarBar, CurrentBar, ref CurTick);

                var barsList = new BarList { CurrentBar };
                // The bar is published after every step, so the strategy sees the partly built
                // chart bar.
                Add(barsList, Timeframe);

                // After a whole intrabar is consumed, the chart bar closes when the next chart
                // bar's time is at or before the next intrabar's time. Example: with chart bars at
                // 10:00 and 10:05 and an intrabar at 10:05, 10:05 <= 10:05 holds, so the main
                // cursor advances and CurrentBar is cleared for a NewBar on the next call.
                if (CurTick == 0)
                {
                    _intrabarCursor++;
                    if (_intrabarCursor < IntrabarData.Count)
                    {   
                        intrabarBar = IntrabarData[_intrabarCursor];
                        var nextmainBar = _mainCursor < Data.Count - 1 ? Data[_mainCursor + 1] : null;
                        if (nextmainBar != null && nextmainBar.Time <= intrabarBar.Time)
                        {
                            _mainCursor++;
                            mainBar = _mainCursor < Data.Count ? Data[_mainCursor] : null;
                            CurrentBar = null;
                        }
                    }
                }

                // By this point the step's bar has already been published, so returning End loses
                // no data.
                if (_intrabarCursor >= IntrabarData.Count ||
                    _mainCursor >= Data.Count)
                    return SimContractInfo.NextTickStage.End;

                // isNewMainBar was captured before the step, so the step that opened a bar reports
                // NewBar even if it also closed it.
                return isNewMainBar ? SimContractInfo.NextTickStage.NewBar :
                    SimContractInfo.NextTickStage.Update;
            }

            /// <summary>
            /// Clears only the cursors and the bar under construction, so the next NextTick
            /// realigns from the start of the same IntrabarData.
            /// </summary>
            protected internal override void Reset()
            {
                base.Reset();
                CurTick = 0;
                _mainCursor = 0;
                _intrabarCursor = -1;
                CurrentBar = null;
            }


            public Timeframe CurrentTimeframe
            {
                get { return _intrabarTimeframe; }
            }

            /// <summary>
            /// On the end-of-loading notice (None, an empty portion), the pool's bars are accepted if they are empty, start before _startDate,
            /// or no Insert arrived since the last request. Accepting unsubscribes, copies the bars
            /// in and fires the load callback. Otherwise history is requested again from _startDate
            /// with the flag cleared, so a later notice with no Insert in between ends the loop.
            /// </summary>
            public void HistoryChanged(BarList newBars, DataChangedMode mode, ref bool isProcessed)
            {
                var intrabarBars = PoolContractInfo.History[_intrabarTimeframe];
                if (mode == DataChangedMode.None)
                {
                    if (intrabarBars.Count == 0 || intrabarBars.First < _startDate || !_somethingLoaded)
                    {
                        PoolContractInfo.RemoveDataConsumer(this);
                        IntrabarData.Clear();
                        IntrabarData.AddRange(intrabarBars);
                        _loadedCallback();
                        return;
                    }
                    else
                    {
                        _somethingLoaded = false;
                        PoolContractInfo.RequestHistory(_startDate, _intrabarTimeframe);
                    }
                }
                else if (mode == DataChangedMode.Insert)
                    _somethingLoaded = true;

                // Skipped on the accepting path, which returns early.
                isProcessed = true;
            }

            public event EventHandler TimeframeChanged;
            /// <summary>
            /// Always returns false.
            /// </summary>
            public bool HistogramUsing
            {
                get { return false; }
            }
            public event EventHandler HistogramUsingChanged;
            protected void RaiseHistogramUsingChanged(object sender, EventArgs e)
            {
                if (HistogramUsingChanged != null)
                    HistogramUsingChanged(sender, e);
            }


            protected void RaiseTimeframeChanged(object sender, EventArgs e)
            {
                if (TimeframeChanged != null)
                    TimeframeChanged(sender, e);
            }
        }
    }
}
