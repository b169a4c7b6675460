/*
 * Runs a quick back-test of a chart's strategies on a deep clone of its history series, which
 * carries a simulated contract info. The constructor works out StartDate from the configured
 * period, and it points custom indicators at the source series and at a list log or a null log.
 * Initialize builds a fresh BackTestTradeEngine and resets shared counters. It empties the cloned
 * bars and rebinds the indicators to the clone. DoRun steps the simulated contract tick by tick,
 * and on each tick it matches orders, runs the strategies and refreshes the stats.
 * BackgroundExecution runs the test on a pool thread after the previous runner stops, then posts
 * the callback to the UI thread.
 */
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Controls;
using BRIRETO.Clients.Charts.Custom.Logs;
using BRIRETO.Clients.Charts.Custom.Logs.Aspect;
using BRIRETO.Clients.Charts.Custom.Logs.Storage;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    class QuickBackTestRunner : Runner
    {
        public delegate void ResultCallback(QuickBackTestRunner runner);

        /// <summary>
        /// First bar of the tested window, or today's date when the series has no bars.
        /// </summary>
        public readonly DateTime StartDate;
        private readonly Control _chartControl;
        private readonly HistoryTimeSeries _originalMasterSeries;
        /// <summary>
        /// Filled through ListChartLogStorage unless the runner was built with withoutLog.
        /// </summary>
        public readonly List<LogMessage> Logs = new List<LogMessage>();
        /// <summary>
        /// Changed only on the chart control's UI thread, through AddOrder's BeginInvoke.
        /// </summary>
        public StrategyOrderExtList SentOrders { get; } = new StrategyOrderExtList();
        private bool _isInterrupted;
        private BackTestTradeEngine _tradeEngine;

        protected QuickBackTestRunner(StrategyHostConfig config, HistoryTimeSeries masterSeries, ChartPanel chart, bool withoutLog)
            : base(BRIRETO.WinForms.Classes.Tools.Clone(config))
        {
            _chartControl = chart.ChartControl;
            _originalMasterSeries = masterSeries;
            // The indicators below get the original series as Source. Initialize later rebinds
            // them to this clone.
            MasterSeries = CloneHistorySeries(masterSeries);

            Strategies.ForEach(true, strategy =>
            {
                if (strategy is CustomIndicatorInternal customIndicator)
                {
                    customIndicator.Source = masterSeries;
                    customIndicator.OriginalMasterSeries = _originalMasterSeries;
                    customIndicator.Log._SourceChart = chart;
                    // Both aspects read CurrentTime, so log entries carry simulated time rather
                    // than wall time.
                    customIndicator.Log.Aspect = withoutLog ? (ILogWriterAspect)new NullLogWriterAspect(() => CurrentTime) :
                        new LogWriterAspect(new ListChartLogStorage(Logs), () => CurrentTime);
                }
            });

            StartDate = DateTime.Today;

            if (masterSeries.MainSeries.Count > 0)
            {
                // In Bar units the period is a bar count. With 1000 bars and a period of 200,
                // StartDate is bars[1000 - 200 - 1], which is bars[799].
                var length = config.BackTestPeriod;
                if (config.BackTestPeriodUnit != BackTestPeriodUnit.Bar)
                {
                    double days = Host.CalculateBackTestDays(config, Timeframe);
                    StartDate = masterSeries.MainSeries[masterSeries.MainSeries.Count - 1].Timestamp.AddDays(-days);
                    length = masterSeries.Find(StartDate);
                    if (length < masterSeries.MainSeries.Count)
                    {
                        length = masterSeries.MainSeries.Count - length - 1;
                    }
                }
                // A period at least as long as the series is clamped to Count - 1, so StartDate
                // becomes the first bar.
                if (length >= masterSeries.MainSeries.Count)
                {
                    length = masterSeries.MainSeries.Count - 1;
                }
                StartDate = masterSeries.MainSeries[(masterSeries.MainSeries.Count - length - 1)].Timestamp;
            }
        }

        public override TradeEngine TradeEngine
        {
            get
            {
                return _tradeEngine;
            }
        }
        internal long LastTradeSize
        {
            get
            {
                var ai = ContractInfo as SimContractInfo;
                // Assumes ContractInfo is a SimContractInfo; any other type makes ai null and the
                // access throws.
                return ai.LastTradeSize;
            }
        }

        internal static void DebugPrint(string format, params object[] args)
        {
        }
        public override Timeframe Timeframe
        {
            get
            {
                return MasterSeries.CurrentTimeframe;
            }
        }
        private void AddOrder(StrategyOrder order)
        {
            // Only working or filled orders are recorded. The IndexOf check stops an order
            // reported twice from being listed twice.
            if (order.CurrentState == OrderState.Working || order.CurrentState == OrderState.Filled)
            {
                _chartControl.BeginInvoke
                    (
                        new Action
                        (
                            () =>
                            {
                                if (SentOrders.IndexOf(order) == -1)
                                {
                                    SentOrders.Add(order);
                                }
                            }
                        )
                    );
            }
        }
        private HistoryTimeSeries CloneHistorySeries(HistoryTimeSeries original)
        {
            // Stepping the simulation moves the clone's contract info, not the chart's.
            var result = original.DeepClone(CreateSimulationContractInfo(original));
            result.Session = original.Session;
            result.Context = original.Context;
            return result;
        }
        protected virtual ContractInfo CreateSimulationContractInfo(HistoryTimeSeries original)
        {
            return new SimContractInfo(original);
        }
        protected override StrategyExtList Strategies
        {
            get
            {
                return Config.Strategies;
            }
        }
        public override ContractInfo ContractInfo
        {
            get
            {
                return MasterSeries.ContractInfo as ContractInfo;
            }
        }

        protected override void Initialize()
        {
            // A new engine per run keeps orders and positions from an earlier run out of this one.
            _tradeEngine = new BackTestTradeEngine(this, AddOrder);
            SentOrders.Clear();
            Logs.Clear();
            (MasterSeries.ContractInfo as SimContractInfo).Reset();
            // Tickets is set through the type, so the reset is seen by all runners.
            TestStrategyOrder.Tickets = 0;
            MasterSeries.MainSeries.Clear();
            Strategies.ForEach(true, strategy =>
            {
                if (strategy is CustomIndicatorInternal customIndicator)
                {
                    customIndicator.Source = null;
                    customIndicator.Source = MasterSeries;
                    customIndicator.OriginalMasterSeries = _originalMasterSeries;
                }
            });
            base.Initialize();
        }

        public void Interrupt()
        {
            _isInterrupted = true;
        }

        protected override void DoRun()
        {
            base.DoRun();
            // With no strategies the loop is skipped and the runner goes straight to Stop.
            if (Strategies.Count > 0)
            {
                var ai = MasterSeries.ContractInfo as SimContractInfo;

                var first = true;
                SimContractInfo.NextTickStage stage;
                // Worked out once. If any strategy is intrabar, every tick is processed; otherwise
                // only ticks that complete a bar.
                var intrabar = Strategies.Any(s => s.Intrabar);
                while ((stage = ai.NextTick()) != SimContractInfo.NextTickStage.End)
                {
                    if (_isInterrupted)
                    {
                        break;
                    }
                    // The first tick refreshes and reinitializes the indicators and then goes on
                    // to normal processing. An end-of-session stage on that tick is not treated as
                    // a session end.
                    if (first)
                    {
                        first = false;
                        Strategies.ForEach(true, strategy =>
                        {
                            if (strategy is CustomIndicatorInternal customIndicator)
                            {
                                customIndicator.Refresh();
                                customIndicator.Reinitialize();
                            }
                        });
                    }
                    else if (stage == SimContractInfo.NextTickStage.EndOfSession)
                    {
                        // Positions are closed at session end, matched at once, and the last price
                        // is cleared to NaN. continue then skips strategy processing for this
                        // stage.
                        if (TradeEngine.ExitStrategySettings.ExitOnClose)
                        {
                            DebugPrint("EXIT ON CLOSE PROCESSING");
                            TradeEngine.ExitOnClose();
                            _tradeEngine.OrderPriceMatching(true);
                            ai.SetLastPrice(double.NaN);
                        }
                        continue;
                    }

                    var complete = stage == SimContractInfo.NextTickStage.NewBar;
                    TradeEngine.IntrabarOrders = !complete;

                    if (intrabar || complete)
                    {
                        // Order of steps: activate on-close orders, match pending orders against
                        // this tick, reset per-bar state, run each strategy in its own context,
                        // match again, then send prepared orders.
                        TradeEngine.ActivateOnClose();
                        _tradeEngine.OrderPriceMatching(complete);
                        TradeEngine.NewBarReset();
                        Strategies.ForEach(true, strategy =>
                        {
                            TradeEngine.SetContext(strategy);
                            Process(strategy, complete ? Completeness.WholeBar : Completeness.Tick);
                        });
                        _tradeEngine.OrderPriceMatching(false);
                        TradeEngine.FlushPreparedOrders();
                    }
                    // Matching runs on every tick, even when no strategy ran, so resting orders
                    // can fill on intrabar ticks.
                    _tradeEngine.OrderPriceMatching(false);
                    RefreshStats();
                }
            }
            // Reached after a normal end or an interrupt, which lets BackgroundExecution's wait on
            // the previous runner finish.
            Stop();
        }
        public virtual void BackgroundExecution(QuickBackTestRunner prev, Control control, ResultCallback callback)
        {
            if (Licensed)
            {
                var ai = MasterSeries?.ContractInfo as ContractInfo;
                // Does nothing when the runner is unlicensed or the symbol is unknown to the
                // client's contracts.
                if (ai != null && Global.Client.Contracts.Get(ai.Contract.Symbol) != null)
                {
                    prev?.Interrupt();

                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        if (MasterSeries.ContractInfo != null)
                        {
                            if (prev != null)
                            {
                                // Polls every 100 ms until the interrupted runner stops, so two
                                // runs never share that runner's state.
                                while (prev.State != RunnerState.Stopped)
                                {
                                    Thread.Sleep(100);
                                }
                            }
                            Run();
                            // No result is posted for an interrupted run or a control without a
                            // handle. Exceptions from BeginInvoke, for example after the control
                            // is disposed, are swallowed.
                            if (!_isInterrupted && control.Created)
                            {
                                try
                                {
                                    control.BeginInvoke
                                        (
                                        new Action
                                        (
                                            () => callback(this)
                                        )
                                        );
                                }
                                catch
                                {
                                }
                            }
                        }
                    });
                }
            }
        }

        internal static QuickBackTestRunner CreateBackTestRunner(StrategyHostConfig config, HistoryTimeSeries masterSeries, ChartPanel chart, bool withoutLog)
        {
            if (config.IntrabarBackTest)
            {
                // The intrabar runner is used only when the requested resolution is finer than the
                // chart. With a 5-minute chart, a resolution of 1 minute selects it, while 5 does
                // not.
                if ((config.IntrabarBackTestResolutionTicks && masterSeries.CurrentTimeframe != new Timeframe(BarUnit.Ticks, 1)) ||
                    (!config.IntrabarBackTestResolutionTicks && config.IntrabarBackTestResolution < masterSeries.CurrentTimeframe.Minutes))
                {
                    return new IntrabarBackTestRunner(config, masterSeries, chart, withoutLog);
                }
            }
            return new QuickBackTestRunner(config, masterSeries, chart, withoutLog);
        }
    }
}
