/*
 * Keeps one shared record per contract symbol and feeds it live data from the client connection.
 * Bar and tick batches for symbols already in the map are merged through each record's cache into
 * its history, and loading progress is announced to listeners. Connection events act on every
 * record at once: a disconnect clears them, a login re-resolves each symbol, and a contract change
 * invalidates them. Records are created on demand by the indexer, and the client events are
 * attached lazily by Hook once a client exists.
 */
namespace BRIRETO.Clients.Charts.Utils
{
    using BRIRETO.Api;
    using BRIRETO.Api.Connection;
    using BRIRETO.Api.Contracts;
    using BRIRETO.Api.Contracts.Continuous;
    using BRIRETO.Api.Subscriptions;
    using BRIRETO.Api.Subscriptions.Bars;
    using BRIRETO.Api.Subscriptions.Ticks;
    using BRIRETO.Clients.Charts.Profiles;
    using BRIRETO.Clients.WinForms.Classes;
    using BRIRETO.Clients.WinForms.Classes.Global;
    using BRIRETO.Domain.Common.Logging;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    public class DataHub
    {
        #region Singleton implementation
        public static DataHub Instance { get; } = new DataHub();
        #endregion

        public delegate string FormatPriceDelegate(IContract contract, double value);
        public delegate void ReadyToUseDelegate(ContractInfo ci);
        /// <summary>
        /// Keyed by contract symbol; continuous contracts are found here under "@" plus their base
        /// symbol.
        /// </summary>
        private readonly SortedList<string, ContractInfo> _contractSymbol_Info = new SortedList<string, ContractInfo>();

        internal DataHub()
        {
            // Price text defaults to the contract's own formatting; callers may replace this
            // delegate.
            Format = APIFormat;
            // If no client exists yet, this does nothing and the events are attached later, on the
            // first Get.
            Hook();
        }

        public event ReadyToUseDelegate ReadyToUse;

        public event LoadingEvent Loading;

        public FormatPriceDelegate Format { get; set; }

        internal ITalriTia Client => Global.Client;

        private IConnectionApi Connection => Client.Connection;

        /// <summary>
        /// True only with a client, a live connection and a "Ticks" property defined on the client.
        /// </summary>
        public bool TicksEnabled => Client != null
           && Connection.Aggregate.IsConnected
           && Client.Properties.IsDefined("Ticks");

        private bool _hooked;
        private int _counterConsumerID;

        public int GetConsumerID()
        {
            // The increment is atomic, so concurrent callers get distinct ids: 1, 2, 3 and so on.
            return Interlocked.Increment(ref _counterConsumerID);
        }

        internal void Hook()
        {
            // The flag stops a second Hook from adding every handler twice, which would
            // double-process each batch.
            if (!_hooked && Client != null)
            {
                Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
                Connection.Aggregate.Disconnected += TalriTia_OnDisconnected;
                Client.Contracts.ContractsChanged += TalriTia_OnContractsChanged;
                Client.Contracts.Continuous.RuleChanged += TalriTia_OnContinuousContractRuleChanged;

                Client.Subscriptions.Bars.BarsReceived += TalriTia_OnBarsReceived;
                Client.Subscriptions.Ticks.TicksReceived += TalriTia_OnTicksReceived;
                _hooked = true;
            }
        }
        private void Unhook()
        {
            if (_hooked && Client != null)
            {
                Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
                Connection.Aggregate.Disconnected -= TalriTia_OnDisconnected;
                Client.Contracts.ContractsChanged -= TalriTia_OnContractsChanged;
                Client.Contracts.Continuous.RuleChanged -= TalriTia_OnContinuousContractRuleChanged;

                Client.Subscriptions.Bars.BarsReceived -= TalriTia_OnBarsReceived;
                Client.Subscriptions.Ticks.TicksReceived -= TalriTia_OnTicksReceived;
                _hooked = false;
            }
        }

        private void TalriTia_OnDisconnected(ITalriTia a, DisconnectedEventArgs __)
        {
            foreach (var c in _contractSymbol_Info.Values)
            {
                c.Clear();
            }
        }
        private void TalriTia_OnLoginCompleted(ITalriTia a, LoginCompleteEventArgs __)
        {
            // Each symbol is resolved again after login; resolved ones are re-validated and may
            // raise ReadyToUse, and unresolved ones are dropped from the map.
            foreach (var c in _contractSymbol_Info.Values)
            {
                // The closure captures this per-iteration copy, so each callback receives its own
                // record.
                var cd = c;
                Hub.Lookup.ResolveExactContract(cd.Symbol, contract =>
                {
                    ResolvedSymbol(contract, cd);
                });
            }
        }

        private void ResolvedSymbol(IContract contract, ContractInfo ci)
        {
            if (contract != null)
            {
                // ReadyToUse is raised only when InvalidateContract reports true.
                if (ci.InvalidateContract())
                    OnReadyToUse(ci);
            }
            else
            {
                _contractSymbol_Info.Remove(ci.Symbol);
            }
        }
        private void OnReadyToUse(ContractInfo contract)
        {
            ReadyToUse?.Invoke(contract);
        }

        private void TalriTia_OnContractsChanged(ITalriTia a, ContractsChangedEventArgs __)
        {
            foreach (var c in _contractSymbol_Info.Values)
            {
                // Unlike the login path, this invalidates without raising ReadyToUse.
                c.InvalidateContract();
            }
        }

        internal void OnLoading(string symbol, Timeframe timeframe, LoadingStatus loadingStatus)
        {
            Loading?.Invoke(symbol, timeframe, loadingStatus);
        }

        /// <summary>
        /// The indexer always creates a missing record, while the bar and tick handlers look up
        /// with orCreate false.
        /// </summary>
        public GeneralContractInfo this[IContract contract] => Get(contract, true);

        internal ContractInfo Get(IContract contract, bool orCreate)
        {
            // Every lookup retries Hook, so a client that appeared after construction gets hooked
            // here.
            Hook();
            if (_contractSymbol_Info.ContainsKey(contract.Symbol))
                return _contractSymbol_Info[contract.Symbol];
            if (!orCreate)
                return null;
            var c = new ContractInfo(contract);
            _contractSymbol_Info.Add(contract.Symbol, c);
            return c;
        }

        #region Bar Loading

        private void TalriTia_OnBarsReceived(ITalriTia a, BarsReceivedEventArgs e)
        {
            OnBarsReceived(e.Subscription, e.Bars);
        }
        private void OnBarsReceived(ISubscription subscription, IReadOnlyList<BRIRETO.Api.Subscriptions.Bars.Bar> bars)
        {
            var timeframe = Timeframe.Create(subscription);
            // Bars for symbols nobody has requested are ignored.
            var contract = Get(subscription.Contract, false);
            if (contract == null)
                return;

            Log.WriteLine("Start: {0}|{1} - {2}", contract.Symbol, subscription.ID, bars.Count);
            foreach (var b in bars)
                Log.WriteLine("{0}({2})|{1}", contract.Symbol, b.ToString(), subscription.ID);
            Log.WriteLine("Finish: {0}|{1}", contract.Symbol, subscription.ID);

            // Starts true and is ANDed with each Add result, so one list that no consumer
            // processed makes it false.
            var hasChanges = true;
            var timeframeBarlist = ContractInfoCache.ConvertBarsToBarList(bars);
            var defragmented = ContractInfoCache.Merge(contract.Cache.AddBars(subscription, timeframeBarlist));
            foreach (var bl in defragmented)
                hasChanges &= contract.Add(bl, timeframe);
            // A one-time subscription owned by this record is cancelled once it delivers non-empty
            // bars that some consumer did not process.
            if (!hasChanges && contract.IsOwned(subscription)
                && subscription.Duration.Continuity == Continuity.OneTime && bars.Any())
                CancelSubscription(contract, subscription);
            // A non-empty batch reports Loading; an empty batch reports Finished, so an empty
            // batch marks the end of loading.
            OnLoading(subscription.Contract.Symbol, timeframe, GetLoadingStatus(bars));
        }

        private void CancelSubscription(ContractInfo contract, ISubscription subscription)
        {
            contract.CancelSubscription(subscription);
            // A record left with no history is dropped from the map.
            if (contract.IsEmpty)
                _contractSymbol_Info.Remove(subscription.Contract.Symbol);
        }

        private static LoadingStatus GetLoadingStatus(IReadOnlyList<BRIRETO.Api.Subscriptions.Bars.Bar> bars)
        {
            return bars.Any() ? LoadingStatus.Loading : LoadingStatus.Finished;
        }


        #endregion Bar Loading

        #region Ticks

        /// <summary>
        /// Turns each tick into its own bar (price, volume, count 1) and keeps the times strictly
        /// increasing. A tick not later than the previous time is placed one 100 ns tick after it.
        /// The first tick keeps its own time when it is at least one second before previousLast.
        /// Example: previousLast 10:00:05.9 and a first tick at 10:00:05.5 (0.4 s earlier) gives
        /// 10:00:05.9000001, but a first tick at 10:00:03 stays 10:00:03.
        /// </summary>
        public static BarList TicksToBars(IReadOnlyList<Tick> ticks, DateTime previousLast)
        {
            var bars = new BarList();
            ticks.ForEach((tick, i) =>
            {
                var previousTime = i == 0 ? previousLast : bars.Last().Time;
                var localTime = tick.Timestamp.ToLocalTime();
                var actualTime = localTime > previousTime ||
                                 i == 0 && (previousTime - localTime).TotalSeconds >= 1 ?
                    localTime : previousTime.AddTicks(1);
                bars.Add(new Bar(actualTime, tick.Price, (ulong)tick.Volume, 1) { CloseTimestamp = actualTime });
            });
            return bars;
        }

        private void TalriTia_OnTicksReceived(ITalriTia client, TicksReceivedEventArgs e)
        {
            OnTicksReceived(e.Subscription, e.Ticks);
        }

        private void OnTicksReceived(ISubscription subscription, IReadOnlyList<Tick> ticks)
        {
            var contract = Get(subscription.Contract, false);
            if (contract == null)
                return;

            var timeframeBarlist = new BarList();
            var isEmole = ticks.Count == 0;
            if (!isEmole)
            {
                // With DateTime.MinValue as the previous time, the first tick keeps its own
                // timestamp.
                timeframeBarlist = TicksToBars(ticks, DateTime.MinValue);
            }
            // Its last bar anchors the head times of each incoming list before the ticks are
            // stored under the zero-length timeframe.
            var history = contract.History.Get(new Timeframe(false, 1));
            var defragmented = ContractInfoCache.Merge(contract.Cache.AddBars(subscription, timeframeBarlist));
            foreach (var bl in defragmented)
            {
                if (history.Count > 0)
                    ContractInfoCache.BarListOptimizeHeadTimes(bl, history.Last);
                // Cancels an owned subscription when no consumer processed the list and the list
                // holds fewer than three bars.
                if (!(contract.Add(bl, new Timeframe(false, 0)))
                    && contract.IsOwned(subscription) && bl.Count < 3)
                    CancelSubscription(contract, subscription);
            }
            // Only an empty tick batch signals that tick loading has finished.
            if (isEmole)
                OnLoading(subscription.Contract.Symbol, new Timeframe(BarUnit.Ticks, 1), LoadingStatus.Finished);
        }

        #endregion Ticks
        private string APIFormat(IContract contract, double value)
        {
            return contract.PriceToString(value);
        }
        private void TalriTia_OnContinuousContractRuleChanged(ITalriTia a, ContinuousContractRuleChangedEventArgs e)
        {
            // The "@" prefix matches the key used for continuous contracts in the map.
            if (_contractSymbol_Info.TryGetValue("@" + e.BaseContract.Symbol, out var contract))
                contract.Refresh();
        }
    }
}
