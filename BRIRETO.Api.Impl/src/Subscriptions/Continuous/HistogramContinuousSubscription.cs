/*
 * Histogram flavour of ContinuousSubscription, built the same way as the DOM one. Subscribing a
 * non-continuous sub-contract records this subscription as the parent in that contract's histogram
 * context, and Unsubscribe clears the link before unsubscribing. The callback passed to the base
 * class unsubscribes the histogram of the continuous contract.
 */
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Values.Subscriptions;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Subscriptions.Continuous
{
    internal class HistogramContinuousSubscription : ContinuousSubscription
    {
        private readonly ISubscribe _subscribe;

        private readonly IUnsubscribe _unsubscribe;

        public HistogramContinuousSubscription(SubscriptionID id, ISubscribe subscribe, IUnsubscribe unsubscribe,
            IContractSubscriptions contractSubscriptions, Contract contract)
            : base(id, contract, contractSubscriptions, SubscriptionType.Histogram,
                subs => unsubscribe.UnsubscribeHistogram(subs.Contract))
        {
            _subscribe = subscribe;
            _unsubscribe = unsubscribe;
        }

        public override void Subscribe(Contract contract)
        {
            _subscribe.SubscribeHistogram(contract);
            if (!contract.IsContinuous)
            {
                xs.GetContext(contract.ID).Histogram.ParentSubscription = this;
            }
        }

        /// <summary>
        /// The link is cleared before the unsubscribe call, for continuous and non-continuous
        /// contracts alike.
        /// </summary>
        public override void Unsubscribe(Contract contract)
        {
            xs.GetContext(contract.ID).Histogram.ParentSubscription = None;
            _unsubscribe.UnsubscribeHistogram(contract);
        }
    }
}
