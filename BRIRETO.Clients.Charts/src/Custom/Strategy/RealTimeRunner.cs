/*
 * Runs the configured strategies live on the chart's master series after a back test, using either
 * a server trade engine tied to an execution account or a simulation engine. Run(backTestRunner)
 * picks the requested mode and copies strategies, signals and statistics from the back-test
 * runner. Initialize keeps or rebuilds the engine and wires the indicators. Series changes are
 * then sorted by completeness and processed through the invoke control, while engine position
 * changes are copied into the host's position list. When server sync fails the runner simulates
 * instead, and it can watch the account and call SyncRestart to return to server mode once sync
 * holds.
 */
using BRIRETO.Api.Positions;
using BRIRETO.Clients.Charts.Custom.Logs.Aspect;
using BRIRETO.Clients.Charts.Custom.Logs.Storage;
using BRIRETO.Clients.Charts.Panels;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.ListEventActions;
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    internal class RealTimeRunner : Runner
    {
        /// <summary>
        /// Host chart panel: SyncRestart is marshalled onto its thread, and each indicator's log is
        /// bound to it.
        /// </summary>
        public readonly ChartPanel SourceChart;

        /// <summary>
        /// Receives every filled order reported through RegisterSimulatedOrder.
        /// </summary>
        private readonly SignalAnnotationProvider _signalAnnotationProvider;
        /// <summary>
        /// Mode the current engine was built with; Initialize compares it with
        /// _requestedExecutionMode to decide whether to rebuild.
        /// </summary>
        private ExecutionMode _currentExecutionMode;
        /// <summary>
        /// False after an Insert and true after UpdateLast or AddTrail; while false, series changes
        /// are not processed.
        /// </summary>
        private bool _ready;
        private TradeEngine _tradeEngine;
        /// <summary>
        /// Set for CompleteWithNewBar so CurrentTime reads Timestamps[1] instead of Timestamps[0].
        /// </summary>
        private bool _stepBack;
        /// <summary>
        /// Mode chosen by Run; Simulation instead of Config.ExecutionMode when the server sync
        /// check fails.
        /// </summary>
        private ExecutionMode _requestedExecutionMode;
        /// <summary>
        /// Account the current engine was built for; Initialize only compares it in server mode.
        /// </summary>
        private string _currentExecutionAccount = String.Empty;
        /// <summary>
        /// Queues Process calls from the series-change handler instead of running them inline.
        /// </summary>
        private readonly InvokeControl _invokeControl = new InvokeControl();
        /// <summary>
        /// True only while SyncRestart runs Stop, so DoStop keeps the engine and the following Run
        /// decides whether to reuse it.
        /// </summary>
        private bool _syncRestarting;

        // Nur für BackTest <==> RealTimeTradeEngine Vergleich, um BackTest Ausführungen mit einem NewBar zur passenden Zeit auszuführen
        // also mit CompleteWithNewBar => erst direkt ausführen, dann auf Update warten
        private int _lastCompleteBar = -1;

        /// <summary>
        /// The host's config and master series go to the base runner; its chart panel and
        /// annotation provider are kept here.
        /// </summary>
        public RealTimeRunner(Host host) : base(host.Config, host.MasterSeries)
        {
            SourceChart = host.ChartPanel;
            _signalAnnotationProvider = host.SignalAnnotationProvider;
        }

        public override TradeEngine TradeEngine => _tradeEngine;
        public override DateTime CurrentTime => History.Timestamps[_stepBack ? 1 : 0];
        public override ContractInfo ContractInfo => MasterSeries.ContractInfo as ContractInfo;

        /// <summary>
        /// The real contract size is used only when the server engine has resolved an account or
        /// allocation block; otherwise the base value applies.
        /// </summary>
        public override double ContractSize =>
            ((_tradeEngine as RealTimeTradeEngine)?.IAccountOrBlock != null)
            ? ContractInfo.Contract.ContractSize
            : base.ContractSize;

        public override Timeframe Timeframe => MasterSeries.CurrentTimeframe;
        
        private BRIRETO.Api.ITalriTia Client => Global.Client;

        /// <summary>
        /// DoStop keeps the engine while a sync restart is in progress, so any engine still present
        /// is destroyed here before base disposal.
        /// </summary>
        public override void Dispose()
        {
            Stop();

            if (_tradeEngine != null)
            {
                DestroyTradeEngine();
            }

            base.Dispose();
        }

        //-------------------------------------------------------------------------------------------------------------

        internal void Run(Runner backTestRunner)
        {
            // Without a connection, or with mode None, no engine is built and nothing runs.
            if (!Client.Connection.Aggregate.IsConnected || Config.ExecutionMode == ExecutionMode.None)
            {
                return;
            }

            // Reset so the first AddTrail after this run is treated as CompleteWithNewBar.
            _lastCompleteBar = -1;

            var autoswitch = false;
            _requestedExecutionMode = Config.ExecutionMode;

            // Server execution requires the live account to match the back test. Otherwise the
            // runner falls back to Simulation, and with SyncAutoSwitch it later monitors the
            // account to switch back.
            if (Config.ExecutionMode == ExecutionMode.Server)
            {
                if (!CheckSync(backTestRunner.TradeEngine))
                {
                    _requestedExecutionMode = ExecutionMode.Simulation;

                    if (Config.SyncAutoSwitch)
                    {
                        autoswitch = true;
                    }
                }
            }

            // SyncRestart calls Run(this), and in that case the strategies and statistics are not
            // copied onto themselves.
            if (this != backTestRunner)
            {
                Config.Strategies.Load(backTestRunner.Config.Strategies);
                SourceChart.StrategyHost.OnStrategyLoaded();
            }

            // The back-test engine and statistics are read before Run() and used as the source for
            // the signal export and statistics copy.
            var backTestTradeEngine = backTestRunner.TradeEngine;
            var backTestStatistics = backTestRunner.Statistics;

            Run();

            // Alle Netting Positionen
            TradeEngine.ExportSignals(backTestTradeEngine);

            if (backTestRunner != this)
            {
                // Alle Netting/Hedging Positionen
                Statistics.CopyBackTestResults(backTestStatistics);
            }

            // Monitoring starts only after a fallback to Simulation with auto-switch enabled.
            if (autoswitch)
            {
                StartSyncMonitoring();
            }

            // First intrabar pass; Process does nothing here unless some strategy is marked
            // Intrabar.
            Process(Completeness.Incomplete);
        }

        /// <summary>
        /// Live processing is driven by MasterSeries_SeriesChanged, which Initialize subscribes.
        /// </summary>
        protected override void DoRun()
        {
        }

        /// <summary>
        /// Unhooks the series and sync events. The engine is destroyed unless a sync restart is in
        /// progress.
        /// </summary>
        protected override void DoStop()
        {
            base.DoStop();
            MasterSeries.SeriesChanged -= MasterSeries_SeriesChanged;
            StopSyncMonitoring();

            if (_tradeEngine != null && !_syncRestarting)
            {
                DestroyTradeEngine();
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            MasterSeries.SeriesChanged += MasterSeries_SeriesChanged;

            // An existing engine is reused unless the requested mode changed or, in server mode,
            // the configured account changed.
            if (_tradeEngine != null)
            {
                if (_currentExecutionMode != _requestedExecutionMode ||
                  (_currentExecutionMode == ExecutionMode.Server && _currentExecutionAccount != Config.ExecutionAccount))
                {
                    DestroyTradeEngine();
                }
            }

            if (_tradeEngine == null)
            {
                _currentExecutionMode = _requestedExecutionMode;
                _currentExecutionAccount = Config.ExecutionAccount;

                if (_currentExecutionMode == ExecutionMode.Server)
                {
                    // Both engine kinds report their orders through RegisterSimulatedOrder.
                    _tradeEngine = new RealTimeTradeEngine(this, _currentExecutionAccount, RegisterSimulatedOrder);
                }
                else
                {
                    _tradeEngine = new SimulationTradeEngine(this, RegisterSimulatedOrder);
                }

                // Engine position changes are copied into Host.StrategyPositions from here until
                // DestroyTradeEngine unhooks them.
                _tradeEngine.Positions.ListChanged += Positions_ListChanged;
            }

            // Only custom indicators among the strategies are wired: the master series becomes
            // their source, and they get a file-backed log tied to this chart.
            Config.Strategies.ForEach(true, strategy =>
            {
                if (!(strategy is CustomIndicatorInternal indicatorInternal))
                {
                    return;
                }

                indicatorInternal.Source = MasterSeries;
                indicatorInternal.Log.Aspect = new LogWriterAspect(StaticAccess.FileChartLogStorage);
                indicatorInternal.Log._SourceChart = SourceChart;
            });
        }

        /// <summary>
        /// Copies adds, changes and removals into the host list; other action types are ignored.
        /// </summary>
        private void Positions_ListChanged(BaseExtList<StrategyPosition> _, ListEventArgs<StrategyPosition> args)
        {
            if (args.ActionType == ListActionType.Add)
            {
                Host.StrategyPositions.Add(args.Item);
            }
            else if (args.ActionType == ListActionType.Change)
            {
                Host.StrategyPositions.Changed(args.Item);
            }
            else if (args.ActionType == ListActionType.Remove)
            {
                Host.StrategyPositions.Remove(args.Item);
            }
        }

        /// <summary>
        /// Stops sync monitoring and unhooks the position listener. It then removes each engine
        /// position from the host list, disposes the engine and clears the field so Initialize
        /// builds a new one.
        /// </summary>
        private void DestroyTradeEngine()
        {
            StopSyncMonitoring();
            _tradeEngine.Positions.ListChanged -= Positions_ListChanged;

            foreach (var position in _tradeEngine.Positions)
            {
                Host.StrategyPositions.Remove(position);
            }

            _tradeEngine.Dispose();
            _tradeEngine = null;
        }

        /// <summary>
        /// Order callback for both engine kinds. The host order list is updated unless the mode is
        /// None, and each filled order is annotated.
        /// </summary>
        private void RegisterSimulatedOrder(StrategyOrder order)
        {
            if (_currentExecutionMode != ExecutionMode.None)
            {
                Host.StrategyOrders.Changed(order);
            }

            if (order.CurrentState == OrderState.Filled)
            {
                this._signalAnnotationProvider.AddOrder(order);

                // Running the simulation fallback while the config asks for Server means each fill
                // schedules a sync attempt on the chart thread.
                if (_tradeEngine is SimulationTradeEngine && Config.ExecutionMode == ExecutionMode.Server)
                {
                    //Control thread doesn't exist yet when backtest runner makes orders
                    SourceChart.BeginInvoke((Action)SyncRestart);
                }
            }
        }

        private void MasterSeries_SeriesChanged(
            TimeSeriesBase TimeSeries,
            DataChangedMode Mode)
        {
            if (State != RunnerState.Running)
            {
                //Ausgabe hängt auch von Aktivitäten im Chart ab (z.B. andere Indikatoren)
                //Overlay vor Strategy => gleiche Ausgabe
                //Strategy vor Overlay => andere Ausgabe
                //Daher erst nach Stop (bei ActiveBar aus BackTest Run) SeriesChanged aufrufen
                //Invoke and BeginInvoke + Delegate in BeginInvoke lead to same output
                return;
            }

            // Incomplete is kept for Insert and for modes not listed below.
            Completeness complete = Completeness.Incomplete;

            switch (Mode)
            {
                case DataChangedMode.Insert:
                    _ready = false;
                    break;
                // An update to an already complete bar counts as CompleteSoft.
                case DataChangedMode.UpdateLast:
                    _ready = true;

                    if (MasterSeries.IsCompleteBar)
                    {
                        complete = Completeness.CompleteSoft;
                    }

                    break;
                // A trail update counts as CompleteWithNewBar only once per bar count.
                case DataChangedMode.AddTrail:
                    _ready = true;

                    if (_lastCompleteBar != History.Close.Length - 1)
                    {
                        complete = Completeness.CompleteWithNewBar;
                    }

                    break;
            }

            if (!_ready)
            {
                return;
            }

            // Statistics refresh synchronously; strategy processing is queued below.
            RefreshStats();

            // Example with 100 closes: CompleteSoft stores 100, so an AddTrail after the 101st bar
            // appears gives 100 == 101-1 and stays Incomplete. CompleteWithNewBar stores 99, so a
            // second AddTrail at 100 closes also stays Incomplete.
            if (complete == Completeness.CompleteSoft)
            {
                _lastCompleteBar = History.Close.Length;
            }
            else if (complete == Completeness.CompleteWithNewBar)
            {
                _lastCompleteBar = History.Close.Length - 1;
            }

            // The lambda captures this call's completeness and skips processing when the series
            // has no bars.
            _invokeControl.BeginInvoke(new Action(() =>
            {

                if (TimeSeries.MainSeries.Count > 0)
                {
                    Process(complete);
                }
            }));
        }

        private void Process(Completeness complete)
        {
            if (TradeEngine == null)
            {
                return;
            }

            // _stepBack selects the timestamp CurrentTime uses, and intrabar orders are enabled
            // only for Incomplete passes.
            _stepBack = complete == Completeness.CompleteWithNewBar;
            TradeEngine.IntrabarOrders = complete == Completeness.Incomplete;

            var intrabarStrategyFound = false;

            if (complete == Completeness.Incomplete &&
                Config.Strategies.Any(s => s.Intrabar == true))
            {
                intrabarStrategyFound = true;
            }

            // An Incomplete pass runs only if at least one strategy is Intrabar, and then only
            // those strategies run.
            if (complete == Completeness.Incomplete && !intrabarStrategyFound)
            {
                return;
            }

            // The engine is prepared once per pass; orders prepared while the strategies run are
            // sent together by FlushPreparedOrders after the loop.
            TradeEngine.ActivateOnClose();
            TradeEngine.NewBarReset();

            Config.Strategies.ForEach(true, strategy =>
            {
                if (complete == Completeness.Incomplete && strategy.Intrabar == false)
                {
                    return;
                }

                // The engine context is set before each strategy is processed, and listeners are
                // notified after it.
                TradeEngine.SetContext(strategy);
                Process(strategy, complete);
                RaiseStrategyChanged(strategy);
            });

            TradeEngine.FlushPreparedOrders();
        }

        /// <summary>
        /// Needs a connection and a resolvable account or block, then enough data, a matching
        /// position and no unknown working orders, checked in that order and stopping at the first
        /// failure.
        /// </summary>
        private bool CheckSync(TradeEngine backTestTradeEngine)
        {
            if (!this.Client.Connection.Aggregate.IsConnected ||
                RealTimeTradeEngine.FindAccountOrBlock(Config.ExecutionAccount) == null)
            {
                return false;
            }

            return CheckEnoughData()
               && CheckPosition(backTestTradeEngine, this.Config.ExecutionAccount)
               && CheckWorkingOrders();
        }

        /// <summary>
        /// Subscribes only to the checks enabled in the config.
        /// </summary>
        private void StartSyncMonitoring()
        {
            if (Config.SyncCheckPosition)
            {
                Client.Accounts.AvgPositionChanged += TalriTia_OnAvgPositionChanged;
            }

            if (Config.SyncCheckWorkingOrders)
            {
                Client.Orders.OrderStateChanged += TalriTia_OnOrderStateChanged;
            }
        }

        /// <summary>
        /// Removes both handlers whichever were added.
        /// </summary>
        private void StopSyncMonitoring()
        {
            Client.Accounts.AvgPositionChanged -= TalriTia_OnAvgPositionChanged;
            Client.Orders.OrderStateChanged -= TalriTia_OnOrderStateChanged;
        }

        /// <summary>
        /// In Simulation, any order on the configured account and this contract reaching a final
        /// state triggers a restart attempt; SyncRestart rechecks sync first.
        /// </summary>
        private void TalriTia_OnOrderStateChanged(BRIRETO.Api.ITalriTia sender, OrderStateChangedEventArgs info)
        {
            if (_currentExecutionMode == ExecutionMode.Simulation &&
                info.Order.IsFinalState &&
                info.Order.Account.Spec == this.Config.ExecutionAccount &&
                Equals(info.Order.Contract, this.ContractInfo.Contract))
            {
                SyncRestart();
            }
        }

        /// <summary>
        /// Returns when sync still fails. The finally clears _syncRestarting even if Stop throws,
        /// and Run(this) then applies the Server mode with this runner as its own source.
        /// </summary>
        private void SyncRestart()
        {
            if (!CheckSync(TradeEngine))
            {
                return;
            }

            _syncRestarting = true;
            try
            {
                Stop();
            }
            finally
            {
                _syncRestarting = false;
            }
            Run(this);
        }

        /// <summary>
        /// Restarts once the account's net volume on this contract equals the running engine's open
        /// position, for example both 2.
        /// </summary>
        private void TalriTia_OnAvgPositionChanged(BRIRETO.Api.ITalriTia sender, PositionChangedEventArgs info)
        {
            if (_currentExecutionMode != ExecutionMode.Simulation)
            {
                return;
            }

            if (info.Account.Spec == this.Config.ExecutionAccount)
            {
                if (Equals(info.ContractPosition.Contract, this.ContractInfo?.Contract))
                {
                    if (info.ContractPosition.Net.Volume == TradeEngine.SummaryOpenPosition)
                    {
                        SyncRestart();
                    }
                }
            }
        }

        /// <summary>
        /// Any non-final order on this position contract whose allocation block name, or else
        /// account spec, equals ExecutionAccount must belong to the current server engine. Outside
        /// server mode for that account the known set stays empty, so any such order fails the
        /// check.
        /// </summary>
        private bool CheckWorkingOrders()
        {
            if (!this.Config.SyncCheckWorkingOrders)
            {
                return true;
            }

            var knownOrders = new SortedList<OrderID, int>();

            if (TradeEngine != null &&
                this._currentExecutionMode == ExecutionMode.Server &&
                this._currentExecutionAccount == this.Config.ExecutionAccount)
            {
                SortWorkingOrders(knownOrders);
            }

            foreach (var order in this.Client.Orders.Get())
            {
                if (!order.IsFinalState && order.Contract != null)
                {
                    if (ContractInfo?.Contract != null)
                    {
                        var positionContract = order.Contract.PositionContract;
                        var positionContractNew = this.ContractInfo.Contract.PositionContract;

                        if (Equals(positionContract, positionContractNew))
                        {
                            if (((order.AllocationBlock != null)
                                    ? order.AllocationBlock.Name
                                    : order.Account.Spec) == this.Config.ExecutionAccount
                                && !knownOrders.ContainsKey(order.ID))
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            return  true;
        }

        /// <summary>
        /// Collects the IDs of the broker orders behind the engine's working orders; SortedList.Add
        /// throws on a duplicate ID.
        /// </summary>
        private void SortWorkingOrders(SortedList<OrderID, int> knownOrders)
        {
            foreach (var order in this.TradeEngine.WorkingOrders)
            {
                if (order is TORLAFENStrategyOrder torlafenStrategyOrder && torlafenStrategyOrder.TORLAFENOrder != null)
                {
                    knownOrders.Add(torlafenStrategyOrder.TORLAFENOrder.ID, 0);
                }
            }
        }

        /// <summary>
        /// Compares the account's net volume on the contract, 0 when there is no position, with the
        /// back-test open position; for example a back test long 3 needs net volume 3.
        /// </summary>
        private bool CheckPosition(TradeEngine backTestTradeEngine, string sAccount)
        {
            if (!this.Config.SyncCheckPosition)
            {
                return true;
            }

            if (!this.Client.Connection.Aggregate.IsConnected || backTestTradeEngine == null)
            {
                return false;
            }

            var account = RealTimeTradeEngine.FindAccountOrBlock(sAccount);

            if (account == null)
            {
                return false;
            }

            return (account.AvgPositions.GetPosition(ContractInfo.Contract)?.Net.Volume ?? 0)
                == backTestTradeEngine.SummaryOpenPosition;
        }



        /// <summary>
        /// Bar periods need at least BackTestPeriod bars. Otherwise the first bar must lie at or
        /// before now minus the back-test days, for example no later than 30 days ago for 30 days.
        /// </summary>
        private bool CheckEnoughData()
        {
            if (!Config.SyncCheckBackTestData)
            {
                return true;
            }

            if (MasterSeries.MainSeries.Count <= 0)
            {
                return false;
            }

            if (Config.BackTestPeriodUnit == BackTestPeriodUnit.Bar)
            {
                return Config.BackTestPeriod <= MasterSeries.MainSeries.Count;
            }
	
			var days = Host.CalculateBackTestDays(Config, Timeframe);
            var startTime = DateTime.Now.AddDays(-days);
            return MasterSeries.MainSeries[0].Timestamp <= startTime;
        }
    }

}
