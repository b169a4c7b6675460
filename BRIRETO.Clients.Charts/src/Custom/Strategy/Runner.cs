/*
 * Runs a set of strategies over one master price series and exposes that series' bars to them as a
 * StockArray history. Run goes ahead only when no strategy reports Unlicensed. It calls
 * Initialize, then switches the trade context to each strategy and calls its Pre, marks the runner
 * Running and hands control to DoRun. Stop mirrors this with Post and DoStop. Subclasses feed bars
 * through Process and may call RefreshStats and RaiseStrategyChanged, and the Statistics object
 * reads its data back from this runner.
 */
using System;
using System.ComponentModel;
using BRIRETO.Clients.Charts.Custom.Strategy.Stats;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Utils;

using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Api;


namespace BRIRETO.Clients.Charts.Custom.Strategy {
    internal abstract class Runner : IRunner, IDisposable {
        internal readonly StrategyHostConfig Config;
        private readonly Statistics _statistics;

        private HistoryTimeSeries _masterSeries;

        protected Runner(StrategyHostConfig config)
            : this(config, null) {
        }

        protected Runner(StrategyHostConfig config, HistoryTimeSeries masterSeries) {
            Config = config;
            MasterSeries = masterSeries;
            // Statistics is built last, so MasterSeries and History are already set when it
            // receives this runner.
            _statistics = new Statistics(this);
        }

        #region IRunner Members

        public event StrategyEventDelegate StrategyChanged;

        public HistoryTimeSeries MasterSeries {
            get { return _masterSeries; }
            protected set {
                _masterSeries = value;
                // History is rebuilt every time the series is assigned, and a null series leaves
                // History null.
                History = _masterSeries != null ? new StockArray(_masterSeries.GetReference(string.Empty)) : null;
            }
        }

        protected virtual StrategyExtList Strategies => Config.Strategies;

        [Browsable(false)]
        public bool Licensed {
            get {
                // Only CustomIndicatorInternal strategies can fail the check, so other strategy
                // types and an empty list count as licensed.
                var licensed = true;
                Strategies.ForEach(true, (Action<IStrategy>) (s =>
                {
                    if (s as CustomIndicatorInternal != null)
                    {
                        if (((CustomIndicatorInternal) s).License == License.Unlicensed)
                        {
                            licensed = false;
                        }
                    }
                }));
                return licensed;
            }
        }

        [Browsable(false)]
        public virtual bool ReadyToExecution => true;

        [Browsable(false)]
        public virtual bool IsRealTime => false;

        public virtual double ContractSize => ContractInfo.DPP;

        protected virtual void Initialize() {
            // nothing to do here
        }
        
        /// <summary>
        /// Needs a master series; with none set, this dereferences null.
        /// </summary>
        public SessionTime Session => MasterSeries.Session;

        public void Run() {
            // An unlicensed set makes Run do nothing, with no Initialize, no Pre calls and no
            // change to State.
            if (Licensed) {
                Initialize();
                Strategies.ForEach(true, strategy =>
                                                {
                                                    // The trade context must point at each strategy
                                                    // before its Pre call, and again before Post in
                                                    // Stop.
                                                    TradeEngine.SetContext(strategy);
                                                    strategy.Pre(this);
                                                });
                State = RunnerState.Running;
                DoRun();
            }
        }

        public virtual void Stop() {
            // A second Stop does nothing, because State becomes Stopped only after Post and DoStop
            // have both run.
            if (State != RunnerState.Stopped) {
                Strategies.ForEach(true,
                                   strategy =>
                                       {
                                           TradeEngine.SetContext(strategy);
                                           strategy.Post();
                                       });
                DoStop();
                State = RunnerState.Stopped;
            }
        }
        
        protected void Process(IStrategy strategy, Completeness completeness) {
            // Strategies that are not intrabar run only on completed bars; Uncomplete updates are
            // skipped for them.
            if (strategy.Intrabar || completeness != Completeness.Incomplete) {
                RecalculateArg stepRestoreArg = null;
                if (completeness == Completeness.CompleteWithNewBar) {
                    var internalStrategy = strategy as CustomIndicatorInternal;
                    if (internalStrategy != null) {
                        // Returning here skips Process entirely for this strategy on that new bar.
                        if (internalStrategy._Arg == null || internalStrategy.CurrentBar == 1) {
                            // do not move back indicator before first _Arg recalculation or on the first bar
                            return;
                        }
                        // A new bar makes the strategy step back before Process and restore
                        // afterwards, using the argument StepBack returned.
                        stepRestoreArg = internalStrategy.StepBack();
                    }
                }
                strategy.Process(completeness);
                if (completeness == Completeness.CompleteWithNewBar) {
                    (strategy as CustomIndicatorInternal)?.StepRestore(stepRestoreArg);
                }
            }
        }

        protected virtual void DoRun() {
            // nothing to do here
        }

        protected virtual void DoStop() {
            // nothing to do here
        }

        protected void RefreshStats() {
            _statistics.RefreshStats(CurrentTime);
        }

        protected void RaiseStrategyChanged(IStrategy strategy) {
            StrategyChanged?.Invoke(this, strategy);
        }

        #endregion

        #region IStrategyHost Members

        [Browsable(false)]
        public RunnerState State { get; protected set; } = RunnerState.Stopped;

        public abstract TradeEngine TradeEngine { get; }
        public abstract ContractInfo ContractInfo { get; }

        /// <summary>
        /// Index 0 of Timestamps is used as the current time, and the bar count is the length of
        /// Close. Both read History, so they need a master series to be set.
        /// </summary>
        public virtual System.DateTime CurrentTime => History.Timestamps[0];
        public virtual int CurrentBar => History.Close.Length;

        public StockArray History { get; private set; }
        [Browsable(false)]
        public virtual string Title => BRIRETO.WinForms.Classes.Tools.ExpandCamelCasing(this.GetType().Name);
        [Browsable(false)]
        public abstract Timeframe Timeframe { get; }
        
        [Browsable(false)]
        public Statistics Statistics => _statistics;

        #endregion

        public virtual void Dispose() {
            // nothing to do here
        }
    }
}
