/*
 * Tears down subscriptions. Histogram, DOM, price and implied-volatility subscriptions are held
 * per contract and reference-counted in the contract context: each call lowers the counter, and
 * only the call that brings it to zero removes the subscription and clears the stored Option. Tick
 * and bar subscriptions are removed directly. The private Unsubscribe performs the removal:
 * continuous subscriptions go to the continuous subscription machine, while others are dropped
 * from the registry and followed by an unsubscribe request through IMessageManager.
 */
using BRIRETO.Api.Impl.Subscriptions.Continuous;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Options;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;
using static BRIRETO.Api.Impl.Subscriptions.SubscriptionMsgFuncs;
using static BRIRETO.Api.Impl.Utils.DomainToClientTransforms;

namespace BRIRETO.Api.Impl.Subscriptions
{
    interface IUnsubscribe
    {
        void UnsubscribeHistogram(Contract contract);
        void UnsubscribeDom(Contract contract);
        void UnsubscribePrice(Contract contract);
        void UnsubscribeTick(Subscription subscription);
        void UnsubscribeBar(Subscription subscription);
        void UnsubscribeVolatility(Contract contract);
    }
    class UnsubscribeImpl:IUnsubscribe
    {
        readonly ISubscriptions _subscriptions;
        readonly IContinuousSubscriptionMachine _continuousSubscriptionMachine;
        readonly GreekCalculator _greekCalculator;
        readonly IMessageManager _messageManager;
        readonly IContractSubscriptions _contractSubscriptions;
        readonly ClientVolatilityCalculator _clientVolatilityCalculator;

        public UnsubscribeImpl(
            ISubscriptions subscriptions,
            IContinuousSubscriptionMachine continuousSubscriptionMachine,
            GreekCalculator greekCalculator,
            IMessageManager messageManager,
            IContractSubscriptions contractSubscriptions,
            ClientVolatilityCalculator clientVolatilityCalculator)
        {
            _subscriptions = subscriptions;
            _continuousSubscriptionMachine = continuousSubscriptionMachine;
            _greekCalculator = greekCalculator;
            _messageManager = messageManager;
            _contractSubscriptions = contractSubscriptions;
            _clientVolatilityCalculator = clientVolatilityCalculator;
        }

        public void UnsubscribeHistogram(Contract contract)
        {
            var context = _contractSubscriptions.GetContext(contract.ID);
            // A counter at zero or below means nothing is held, so extra calls are ignored. For
            // example, a counter of 2 becomes 1 and the method returns; the next call makes it 0
            // and removes the subscription.
            if (context.Histogram.Counter <= 0) return;
            context.Histogram.Decrement();
            if (context.Histogram.Counter > 0) return;
            Unsubscribe(context.Histogram.Subscription.ValueUnsafe());
            context.Histogram.Subscription = None;
        }

        public void UnsubscribeDom(Contract contract)
        {
            var context = _contractSubscriptions.GetContext(contract.ID);
            if (context.Dom.Counter <= 0) return;
            context.Dom.Decrement();
            if (context.Dom.Counter > 0) return;
            context.Dom.Subscription.IfSome(Unsubscribe);
            context.Dom.Subscription = None;
        }

        public void UnsubscribePrice(Contract contract)
        {
            var context = _contractSubscriptions.GetContext(contract.ID);
            // The parent contract is released first and on every call, before this contract's own
            // counter is checked. Each parent in the chain therefore loses one price reference
            // even when this contract holds none.
            contract.ParentContract.IfSome(UnsubscribePrice);
            if (context.Price.Counter == 0) return;
            context.Price.Decrement();
            if (context.Price.Counter > 0) return;
            context.Price.Subscription.IfSome(Unsubscribe);
            context.Price.Subscription = None;
        }

        /// <summary>
        /// Tick and bar subscriptions are not reference-counted here and are removed at once.
        /// </summary>
        public void UnsubscribeTick(Subscription subscription)
        {
            Unsubscribe(subscription);
        }

        public void UnsubscribeBar(Subscription subscription)
        {
            Unsubscribe(subscription);
        }

        public void UnsubscribeVolatility(Contract contract)
        {
            var context = _contractSubscriptions.GetContext(contract.ID);
            if (context.ImpliedVolatility.Counter == 0) return;
            context.ImpliedVolatility.Decrement();
            if (context.ImpliedVolatility.Counter > 0) return;
            // The client volatility calculator drops the subscription before the general removal
            // runs.
            context.ImpliedVolatility.Subscription.IfSome(subs =>
            {
                _clientVolatilityCalculator.Unsubscribe(subs);
                Unsubscribe(subs);
            });
            context.ImpliedVolatility.Subscription = None;
        }


        void Unsubscribe(Subscription sub)
        {
            switch (sub)
            {
                case ContinuousSubscription continuousSub:
                    _continuousSubscriptionMachine.Unsubscribe(continuousSub);
                    // The registry entry is removed only if it is still present, so a repeated
                    // call changes nothing there.
                    if (_subscriptions.Get(continuousSub.ID).IsSome)
                        _subscriptions.Remove(continuousSub.ID);
                    break;
                default:
                    // A subscription no longer in the registry, or one that is not Updatable, is
                    // left alone, and no request is sent.
                    if (_subscriptions.Get(sub.ID).IsNone) return;
                    if (!sub.Updatable) return;
                    // The contract's Histogram.ParentSubscription is cleared for every
                    // non-continuous subscription removed here, whatever its type.
                    _contractSubscriptions.GetContext(sub.Contract.ID).Histogram.ParentSubscription = None;
                    _subscriptions.Remove(sub.ID);
                    // Removal from the registry comes before the request built by
                    // ToUnsubscribeReq.
                    _messageManager.Send(sub.ToUnsubscribeReq());
                    break;
            }
        }
    }

}
