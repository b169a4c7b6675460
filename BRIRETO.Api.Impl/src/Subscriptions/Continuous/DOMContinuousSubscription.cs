/*
 * DOM flavour of ContinuousSubscription. Subscribing a real sub-contract also marks this
 * subscription as the parent in that contract's DOM context, which lets ProcessDom copy each DOM
 * message into the continuous contract's DOM. Unsubscribe clears the mark before unsubscribing.
 * The callback passed to the base class unsubscribes the DOM of the continuous contract itself.
 */
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Values.Subscriptions;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Subscriptions.Continuous
{
    internal class DOMContinuousSubscription : ContinuousSubscription
    {
        /// <summary>
        ///     subscribes to DOM updates
        /// </summary>
        private readonly ISubscribe _subscribe;

        private readonly IUnsubscribe _unsubscribe;


        public DOMContinuousSubscription(SubscriptionID id, ISubscribe subscribe, IUnsubscribe unsubscribe,
            IContractSubscriptions contractSubscriptions, Contract contract) : base(id, contract,
            contractSubscriptions, SubscriptionType.DOM, subs => unsubscribe.UnsubscribeDom(subs.Contract))
        {
            _subscribe = subscribe;
            _unsubscribe = unsubscribe;
        }

        public override void Subscribe(Contract contract)
        {
            _subscribe.SubscribeDom(contract);
            // A continuous contract has no parent to record, so only sub-contracts get the link.
            if (!contract.IsContinuous)
            {
                xs.GetContext(contract.ID).Dom.ParentSubscription = this;
            }
        }

        public override void Unsubscribe(Contract contract)
        {
            xs.GetContext(contract.ID).Dom.ParentSubscription = None;
            _unsubscribe.UnsubscribeDom(contract);
        }
    }
}
