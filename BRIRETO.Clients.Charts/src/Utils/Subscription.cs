/*
 * Wraps one API subscription for a contract, sends every subscription it creates to the contract's
 * shared cache, and reads the bars already loaded from the contract's history. The constructor
 * caches the first subscription. Resubscribe replaces it with one that reaches back to the
 * earliest known data. The two BackloadRequest overloads add one-time subscriptions that fill
 * history before the first stored item without replacing the main subscription. FirstDataTimestamp
 * links these steps, and each client failure is rethrown with the contract and request parameters
 * added to the message.
 */
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Subscriptions.Ticks;
using System;

namespace BRIRETO.Clients.Charts.Utils {
    internal class Subscription {
        public int ConsumerCount = 1;
        private readonly ContractInfo _contractInfo;
        private ISubscription _apiSubs;
        /// <summary>
        /// Start of the most recent request, used by FirstDataTimestamp when history is empty. An
        /// open start (null) becomes DateTime.MaxValue, so it compares later than any real time.
        /// </summary>
        private DateTime _lastSubscription;

        public Subscription(ISubscription apiSubs, ContractInfo contractInfo) {
            _apiSubs = apiSubs;
            _contractInfo = contractInfo;
            _lastSubscription = apiSubs.Duration.Start ?? DateTime.MaxValue;
            AppendCache(apiSubs);
        }

        /// <summary>
        /// Rebuilt from the current subscription on each access, so after Resubscribe it follows
        /// the new subscription.
        /// </summary>
        public Timeframe Timeframe => Timeframe.Create(_apiSubs);
        public IContract Contract => _apiSubs.Contract;
        public SubscriptionID ID => _apiSubs.ID;
        public DateTime FirstDataTimestamp {
            get {
                BarList barList = _contractInfo.History.Get(Timeframe);

                // The first bar is converted to UTC, but the fallback _lastSubscription is
                // returned as stored.
                return barList.Count != 0 ? barList.First.ToUniversalTime() : _lastSubscription;
            }
        }

        public int Count => _contractInfo.History.Get(Timeframe).Count;

        internal ISubscription ApiSubs => _apiSubs;
        private ITalriTia Client => Global.Client;

        internal static IBarSubscription CheckedSubscribe(IContract contract,
            Duration duration,
            BarDescription description) {
            try {
                return DataHub.Instance.Client.Subscriptions.Bars.Subscribe(contract.ID, duration, description);
            }
            catch (Exception e) {
                throw new Exception(
                    $"{e.Message}{Environment.NewLine}contract: {contract}{Environment.NewLine}Duration: {duration}{Environment.NewLine}description: {description}{Environment.NewLine}",
                    e);
            }
        }

        internal static ITickSubscription CheckedSubscribeTicks(IContract contract, int amount) {
            try {
                return DataHub.Instance.Client.Subscriptions.Ticks.Subscribe(contract.ID, Global.Client.Subscriptions.Ticks.Duration.Create(amount));
            }
            catch (Exception e) {
                throw new Exception(
                    $"{e.Message}{Environment.NewLine}contract: {contract}{Environment.NewLine}amount: {amount}",
                    e);
            }
        }

        public void Resubscribe() {
            // The old subscription is dropped first. The new start is the earlier of the first
            // loaded item and the old start, where a null start counts as MaxValue and so never
            // wins. For example, history from 10:00 and an old start of 09:00 give 09:00.
            _apiSubs.Unsubscribe();

            DateTime startTime = FirstDataTimestamp;
            if ((_apiSubs.Duration.Start ?? DateTime.MaxValue) < startTime) {
                startTime = _apiSubs.Duration.Start ?? DateTime.MaxValue;
            }

            // Only ticks use startTime directly. Bars instead widen the old duration through
            // Update. If the tick call throws, _apiSubs is still the unsubscribed old one, which
            // the message reports.
            if (_apiSubs.Description.Type == Api.Values.Subscriptions.SubscriptionType.Tick) {
                try {
                    _apiSubs =
                        Global.Client.Subscriptions.Ticks.Subscribe(_apiSubs.Contract.ID,
                            Client.Subscriptions.Ticks.Duration.Create(startTime));
                }
                catch (Exception e) {
                    throw new Exception(
                        $"{e.Message}{Environment.NewLine}contract: {_apiSubs.Contract}{Environment.NewLine}startTime: {startTime}",
                        e);
                }
            }
            else {
                _apiSubs = CheckedSubscribe(_apiSubs.Contract, Update(_apiSubs.Duration, FirstDataTimestamp, Count),
                    _apiSubs.Description);
            }

            AppendCache(_apiSubs);
            // Set for both branches, so FirstDataTimestamp falls back to this start while history
            // is empty.
            _lastSubscription = startTime;
        }

        /// <summary>
        /// A duration with no Amount is time-based, and its start only moves earlier, never later.
        /// Otherwise the amount only grows to cover what is loaded. For example, Amount 500 with
        /// 800 loaded bars gives 800, and 900 loaded would give 900.
        /// </summary>
        private Duration Update(Duration duration, DateTime start, int amount) {
            if (duration.Amount == null) {
                if (start < duration.Start) {
                    return new Duration(start, duration.End, duration.Amount, duration.Continuity);
                }

                return duration;
            }

            if (amount > duration.Amount) {
                return new Duration(duration.Start, duration.End, amount, duration.Continuity);
            }

            return duration;
        }

        internal void BackloadRequest(DateTime dtStart) {
            DateTime now = DateTime.UtcNow;
            // A start more than a year past now is treated as a full Resubscribe, not a backload.
            if (now.AddYears(1) < dtStart) {
                Resubscribe();
                return;
            }

            DateTime firstDataTimestamp = FirstDataTimestamp;
            // When the requested start is not after the loaded data, it is passed through
            // Calendar.SkippedTime with the contract's session start and stop in local time, then
            // converted back to UTC.
            if (dtStart <= firstDataTimestamp) {
                dtStart = Calendar.SkippedTime(dtStart.ToLocalTime(), firstDataTimestamp.ToLocalTime(), Contract.StartTime, Contract.StopTime);
                dtStart = dtStart.ToUniversalTime();
            }

            if (_apiSubs.Description.Type == Api.Values.Subscriptions.SubscriptionType.Tick) {
                try {
                    // Requests only the gap from dtStart up to the first loaded timestamp. The
                    // result goes to the cache and leaves _apiSubs unchanged.
                    AppendCache(DataHub.Instance.Client.Subscriptions.Ticks.Subscribe(Contract.ID,
                        Client.Subscriptions.Ticks.Duration.Create(dtStart, firstDataTimestamp)));
                }
                catch (Exception e) {
                    throw new Exception(
                        $"{e.Message}{Environment.NewLine}contract: {Contract}{Environment.NewLine}startTime: {dtStart}{Environment.NewLine}endTime: {firstDataTimestamp}",
                        e);
                }
            }
            else {
                CheckedRequestBar(_apiSubs, dtStart, firstDataTimestamp);
            }

            _lastSubscription = dtStart;
        }

        /// <summary>
        /// Count-based backload anchored at FirstDataTimestamp. Ticks use a start-and-amount
        /// duration, and bars use a one-time amount duration with the current description.
        /// </summary>
        internal void BackloadRequest(int amount) {
            try {
                DateTime startTime = FirstDataTimestamp;
                ISubscription subscription = _apiSubs.Description.Type == Api.Values.Subscriptions.SubscriptionType.Tick
                    ? DataHub.Instance.Client.Subscriptions.Ticks.Subscribe(Contract.ID,
                        Client.Subscriptions.Ticks.Duration.Create(startTime, amount))
                    : DataHub.Instance.Client.Subscriptions.Bars.Subscribe(_apiSubs.Contract.ID,
                        Client.Subscriptions.Bars.Duration.Create(amount, FirstDataTimestamp, Continuity.OneTime),
                        _apiSubs.Description);

                AppendCache(subscription);
            }
            catch (Exception e) {
                throw new Exception(
                    $"{e.Message}{Environment.NewLine}contract: {_apiSubs.Contract}{Environment.NewLine}amount: {amount}{Environment.NewLine}type: {_apiSubs.Description.Type}{Environment.NewLine}interval: {_apiSubs.Description.Interval}{Environment.NewLine}ignoreSessBoundaries: {_apiSubs.Description.IsIgnoreSessionBoundaries}",
                    e);
            }
        }

        /// <summary>
        /// The bar counterpart of the tick backload above: a one-time subscription from dtStart to
        /// actualDataStart, appended to the cache without replacing _apiSubs.
        /// </summary>
        private void CheckedRequestBar(ISubscription apiSubs, DateTime dtStart, DateTime actualDataStart) {
            Duration dur = Client.Subscriptions.Bars.Duration.Create(dtStart, actualDataStart, Continuity.OneTime);
            ISubscription sub;
            try {
                sub = DataHub.Instance.Client.Subscriptions.Bars.Subscribe(apiSubs.Contract.ID, dur, apiSubs.Description);
            }
            catch (Exception e) {
                throw new Exception(
                    $"{e.Message}{Environment.NewLine}contract: {apiSubs.Contract}{Environment.NewLine}duration: {dur}{Environment.NewLine}description: {apiSubs.Description}{Environment.NewLine}",
                    e);
            }


            AppendCache(sub);
        }

        /// <summary>
        /// Every subscription this class creates passes through here into the contract's shared
        /// cache.
        /// </summary>
        private void AppendCache(ISubscription subscription) {
            _contractInfo.Cache.AppendCache(subscription);
        }
    }
}
