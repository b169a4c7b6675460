using System.Collections.Generic;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Subscriptions.Histograms;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Subscriptions.Histograms
{
    internal class ProcessHistogramMsg : IProcessHistogramMsg
    {
        readonly ISubscriptions _subscriptions;
        readonly IContractSubscriptions _contractSubscriptions;
        readonly IRaiseHistogramReceivedEvent _raiseHistogramReceivedEvent;

        public ProcessHistogramMsg(ISubscriptions subscriptions, IContractSubscriptions contractSubscriptions,
            IRaiseHistogramReceivedEvent raiseHistogramReceivedEvent)
        {
            _subscriptions = subscriptions;
            _contractSubscriptions = contractSubscriptions;
            _raiseHistogramReceivedEvent = raiseHistogramReceivedEvent;
        }

        public IEnumerable<string> Process(HistogramMsg msg)
        {
            return _subscriptions.Get(Api.Subscriptions.SubscriptionID.Create(msg.SubscriptionID))
                                 .Match<Option<string>>(subscription =>
                                 {
                                     Process(msg, subscription);
                                     return None;
                                 },
                                 () => $"Subscription {msg.SubscriptionID} not found");
        }

        void Process(HistogramMsg msg, Subscription subscription)
        {
            var contract = subscription.Contract;
            var histogram = HistogramFactory.Update(contract.Histogram, msg, contract.TickSize / 4);
            contract.Histogram = histogram;
            Raise(subscription, histogram);

            _contractSubscriptions.GetContext(contract.ID).Histogram.ParentSubscription.IfSome(parent =>
            {
                var continuous = parent.Contract;
                var shifted = HistogramFactory.Create(histogram, continuous.BaseContract.FinalOffset ?? 0);
                continuous.Histogram = shifted;
                Raise(parent, shifted);
            });
        }

        void Raise(Subscription subscription, Histogram histogram)
        {
            _raiseHistogramReceivedEvent.Raise((IHistogramSubscription) subscription.ToClient(), histogram.ToClient());
        }
    }
}
