/*
 * Wraps one API contract as a chart data source, owning the bar and tick subscriptions that feed
 * its history and one shared histogram subscription. RequestHistory either asks an existing
 * subscription for older data or opens a new one. AddSubscription and CancelSubscription tie the
 * contract's price stream to whether any subscription is held: the first one added subscribes
 * prices, and removing the last one unsubscribes them. Data consumers are tracked through their
 * HistogramUsingChanged event; the histogram subscription is opened when the first consumer uses
 * it and released when the last one stops. InvalidateContract swaps in a different contract for
 * the same symbol, clears all state and re-checks the histogram.
 */
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Subscriptions.Ticks;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.WinForms.Classes;
using LanguageExt;
using System;
using System.Collections.Generic;
using System.Linq;
using static LanguageExt.Prelude;
using BRIRETO.Clients.Charts.Utils;

namespace BRIRETO.Clients.Charts
{
    public class ContractInfo : GeneralContractInfo
    {
        /// <summary>
        /// Single histogram subscription shared by every histogram consumer; null while none is
        /// open and after Clear.
        /// </summary>
        private IHistogramSubscription _histogramSubscription;
        /// <summary>
        /// Subscriptions opened by this instance, looked up per timeframe by FindSubscription;
        /// whether this list is empty decides whether the price stream is subscribed.
        /// </summary>
        private readonly List<Subscription> _subscriptions = new List<Subscription>();
        /// <summary>
        /// Used as a set of the IDs of consumers that currently show a histogram; the values are
        /// always 0.
        /// </summary>
        private readonly SortedList<int, int> _histogramConsumers = new SortedList<int, int>();
        private readonly CreateBarDescription _createBarDescription = StaticAccess.CreateBarDescription;
        /// <summary>
        /// NaN marks the tick size as not yet read; TickSize fills it on first use, and Clear
        /// resets it so a replaced contract's value is read again.
        /// </summary>
        private double _tickSize = double.NaN;

        protected internal ContractInfo(IContract contract)
        {
            Contract = contract;
            Cache = new ContractInfoCache();
        }

        public IContract Contract { get; private set; }

        internal ContractInfoCache Cache { get; }

        internal bool InvalidateContract()
        {
            // Looks the symbol up again in the client; returns false when the client has no
            // contract for it or still holds an equal one, so state is reset only when a non-equal
            // contract is found.
            var contract = Client.Contracts.Get(Contract.Symbol);
            if (contract == null || Equals(contract, Contract))
                return false;
            
            Contract = contract;
            // Clear runs before CheckHistogram, so the old histogram reference is dropped and, if
            // consumers remain, a subscription is opened for the new contract's ID.
            Clear();
            CheckHistogram();
            return true;
        }

        private ITalriTia Client => Global.Client;

        public override string Symbol => Contract.Symbol;

        public override string BaseSymbol => Contract.BaseSymbol;

        public override string Format(double value) => DataHub.Instance.Format(Contract, value);

        public override double TickSize => double.IsNaN(_tickSize) ? (_tickSize = Contract.TickSize) : _tickSize;

        /// <summary>
        /// Picks a tick size from the current quote: the last price, falling back to bid and then
        /// ask while it is zero. A quote that stays zero or exceeds 1.0 uses the contract's tick
        /// size; otherwise below 0.1 gives 0.0001, else 0.001. Examples: last 0.05 gives 0.0001,
        /// last 0.5 gives 0.001, last 2.5 gives contract.TickSize.
        /// </summary>
        private double GetFlexibleTickSize(IContract contract)
        {
            var currentPrice = contract.CurrentPrice;
            if (currentPrice == null) return contract.TickSize;
            
            double lastPrice;

            lastPrice = currentPrice.LastPrice;
            if (GFTools.EqualDouble(lastPrice, 0.0)) lastPrice = currentPrice.BidPrice;
            if (GFTools.EqualDouble(lastPrice, 0.0)) lastPrice = currentPrice.AskPrice;
            if (GFTools.EqualDouble(lastPrice, 0.0) || lastPrice > 1.0) return contract.TickSize;

            if (lastPrice < 0.1) return 0.0001;
            else return 0.001;
        }

        public override double DPP => Contract.ContractSize;

        /// <summary>
        /// A PriceFormat of -1 or below is negated and used as the scale itself; otherwise it is a
        /// power of ten. Examples: -8 gives 8, 2 gives 100, 0 gives 1.
        /// </summary>
        public override double PriceScale => Contract.PriceFormat <= -1 ? -Contract.PriceFormat : Math.Pow(10.0, Contract.PriceFormat);

        /// <summary>
        /// The quote properties return 0.0 while the contract has no current price.
        /// </summary>
        public override double AskPrice => Contract.CurrentPrice?.AskPrice ?? 0.0;

        public override double BidPrice => Contract.CurrentPrice?.BidPrice ?? 0.0;

        public override double LastPrice => Contract.CurrentPrice?.LastPrice ?? 0.0;

        public override double PrevClose => Contract.CurrentPrice?.Settlement ?? 0.0;

        public override bool HasVolumeData => true;

        public override TimeSpan StartTime => Contract.StartTime;

        public override TimeSpan StopTime => Contract.StopTime;

        private void AddSubscription(Subscription subscription)
        {
            _subscriptions.Add(subscription);

            // Only the step from zero to one subscription subscribes the contract's price stream;
            // CancelSubscription undoes this when the list empties again.
            if (_subscriptions.Count == 1)
                Client.Subscriptions.Price.Subscribe(Contract.ID);
        }

        public override void RequestHistory(DateTime dtStart, Timeframe timeframe)
        {
		    if (!ChartStub.ChartsEnabled)
				return;

            // Requests are ignored when the held contract is null or is no longer the one the
            // client returns for its symbol.
            if (Contract == null || !Equals(Client.Contracts.Get(Contract.Symbol), Contract))
                return;
            
            var subs = FindSubscription(timeframe);
            // An existing subscription for this timeframe is asked to backload from dtStart;
            // otherwise a new one is opened from there. Both paths report the Requested loading
            // status first.
            subs.Match(subscription =>
            {
                DataHub.Instance.OnLoading(Symbol, timeframe, LoadingStatus.Requested);
                var subsType = timeframe.SubscriptionType;
                subscription.BackloadRequest(dtStart);
                return;
            }, () =>
            {
                DataHub.Instance.OnLoading(Symbol, timeframe, LoadingStatus.Requested);
                var subsType = timeframe.SubscriptionType;

                // The start is adjusted by Calendar.SkippedTime against now and the session start
                // and stop times, then converted to UTC before it is passed to the API.
                dtStart = Calendar.SkippedTime(dtStart, DateTime.Now, Contract.StartTime, Contract.StopTime);
                dtStart = dtStart.ToUniversalTime();

                ISubscription subscribe;
                // A one-tick timeframe uses a raw tick subscription; every other timeframe uses a
                // bar subscription described by CreateBarDescription.
                if (timeframe.Unit == BarUnit.Ticks && timeframe.Size == 1)
                    subscribe = Client.Subscriptions.Ticks.Subscribe(Contract.ID, Client.Subscriptions.Ticks.Duration.Create(dtStart));
                else
                    subscribe = Subscription.CheckedSubscribe(Contract, Client.Subscriptions.Bars.Duration.Create(dtStart), _createBarDescription.Create(timeframe));
                AddSubscription(new Subscription(subscribe, this));
            });
        }

        /// <summary>
        /// Same flow as the date overload, but counted in items rather than from a start time. New
        /// bar subscriptions are requested as continuous, and no session adjustment is applied.
        /// </summary>
        public override void RequestHistory(int amount, Timeframe timeframe)
        {
		    if (!ChartStub.ChartsEnabled)
				return;

            if (Contract == null || !Equals(Client.Contracts.Get(Contract.Symbol), Contract))
                return;

            var subs = FindSubscription(timeframe);
            subs.Match(subscription =>
            {
                DataHub.Instance.OnLoading(Symbol, timeframe, LoadingStatus.Requested);
                var subsType = timeframe.SubscriptionType;
                subscription.BackloadRequest(amount);
                return;
           }, () =>
            {
                DataHub.Instance.OnLoading(Symbol, timeframe, LoadingStatus.Requested);
                var subsType = timeframe.SubscriptionType;

                ISubscription subscribe;
                if (timeframe.Unit == BarUnit.Ticks && timeframe.Size == 1)
                        subscribe = Subscription.CheckedSubscribeTicks(Contract, amount);
                else
                    subscribe = Subscription.CheckedSubscribe(Contract, Client.Subscriptions.Bars.Duration.Create(amount, Continuity.Continuous), _createBarDescription.Create(timeframe));
                AddSubscription(new Subscription(subscribe, this));
            });
        }

        protected override void Clear(Timeframe timeframe)
        {
            base.Clear(timeframe);
            FindSubscription(timeframe).IfSome(subs => CancelSubscription(subs.ApiSubs));
        }

        protected override void CheckUnusedSubscriptions()
        {
            // Walks backwards because CancelSubscription removes entries from _subscriptions
            // during the loop; a subscription is cancelled when no data consumer currently shows
            // its timeframe.
            for (var i = _subscriptions.Count - 1; i >= 0; i--)
            {
                var sub = _subscriptions[i];
                var tf = sub.Timeframe;
                if (DataConsumers.Find(dc => dc.CurrentTimeframe == tf) == null)
                    CancelSubscription(sub.ApiSubs);
            }
        }

        /// <summary>
        /// Matches on both the current contract and the timeframe, so entries belonging to another
        /// contract are not returned.
        /// </summary>
        internal Option<Subscription> FindSubscription(Timeframe timeframe) => _subscriptions.OptionFind(subs => Equals(subs.Contract, Contract) && timeframe == subs.Timeframe);

        /// <summary>
        /// Unlike the Option overload, this returns null when no held subscription has the API
        /// subscription's ID; IsOwned relies on that.
        /// </summary>
        internal Subscription FindSubscription(ISubscription subscription) => _subscriptions.Find(s => s.ID == subscription.ID);

        internal bool IsOwned(ISubscription subscription) => (FindSubscription(subscription) != null);

        /// <summary>
        /// Removes the wrapper, unsubscribes at the API, and removes the bars of the timeframe
        /// rebuilt from the subscription. It releases the price stream once no subscriptions
        /// remain.
        /// </summary>
        internal void CancelSubscription(ISubscription subscription)
        {
            _subscriptions.Remove(FindSubscription(subscription));
            subscription.Unsubscribe();

            var tf = Timeframe.Create(subscription);
            RemoveBars(tf);

            if (!_subscriptions.Any())
                Client.UnsubscribePrice(Contract);
        }

        /// <summary>
        /// Resets the cached tick size, the history, the subscription list, the bar cache and the
        /// histogram reference; the API subscriptions themselves are not unsubscribed here.
        /// </summary>
        internal void Clear()
        {
            _tickSize = double.NaN;

            History.Clear();
            _subscriptions.Clear();

            Cache.Clear();

            _histogramSubscription = null;
        }

        public override string Description => Contract.Description;

        public override string Exchange => Contract.Exchange.Name;

        public override DateTime ExpirationDate => Contract.ExpirationDate;


        public override void AddDataConsumer(IDataConsumer dataConsumer)
        {
            base.AddDataConsumer(dataConsumer);

            dataConsumer.HistogramUsingChanged += DataConsumer_HistogramUsingChanged;
            // Calls the handler at once, so a consumer that already uses the histogram is counted
            // without waiting for a change event.
            DataConsumer_HistogramUsingChanged(dataConsumer, null);
        }

        private void DataConsumer_HistogramUsingChanged(object sender, EventArgs e)
        {
            var dataConsumer = sender as IDataConsumer;
            if (dataConsumer.HistogramUsing)
                AddHistogramConsumer(dataConsumer);
            else
                RemoveHistogramConsumer(dataConsumer);
        }

        private void RemoveHistogramConsumer(IDataConsumer dataConsumer)
        {
            // Unknown consumer IDs return early; removing the last consumer unsubscribes and drops
            // the shared histogram subscription.
            if (!_histogramConsumers.Remove(dataConsumer.ConsumerID))
                return;

            if (_histogramConsumers.Count == 0 && _histogramSubscription != null)
            {
                _histogramSubscription.Unsubscribe();
                _histogramSubscription = null;
            }
        }

        private void AddHistogramConsumer(IDataConsumer dataConsumer)
        {
            // A consumer ID that is already present is ignored, so repeated notifications do not
            // open extra subscriptions.
            if (_histogramConsumers.ContainsKey(dataConsumer.ConsumerID))
                return;

            _histogramConsumers.Add(dataConsumer.ConsumerID, 0);
            CheckHistogram();
        }

        public override void RemoveDataConsumer(IDataConsumer dataConsumer)
        {
            base.RemoveDataConsumer(dataConsumer);

            // The event is unhooked so the removed consumer can no longer register itself as a
            // histogram user.
            dataConsumer.HistogramUsingChanged -= DataConsumer_HistogramUsingChanged;
            RemoveHistogramConsumer(dataConsumer);
        }

        internal void CheckHistogram()
        {
            // A held histogram subscription that no longer appears among the client's active
            // subscriptions is forgotten, so the code below recreates it while consumers remain.
            if (_histogramSubscription != null && !Client.Subscriptions.Get().ToList().Contains(_histogramSubscription))
            {
                _histogramSubscription = null;
            }

            if (_histogramConsumers.Count > 0 && _histogramSubscription == null)
                _histogramSubscription = Client.Subscriptions.Histogram.Subscribe(Contract.ID);
        }

        internal void Refresh()
        {
            foreach (var subscription in _subscriptions)
            {
                // Each timeframe's history is cleared before its subscription is resubscribed, so
                // the reload starts from empty history.
                History.Clear(subscription.Timeframe);
                subscription.Resubscribe();
            }
        }
    }
}
