/*
 * Plugs price-specific steps into ContinuousSubscription. Subscribe and Unsubscribe manage price
 * data for one given contract and link it to this subscription. The lambda passed to the base
 * unsubscribes price for the subscription's own contract.
 */
namespace BRIRETO.Api.Impl.Subscriptions.Continuous
{
    using Api.Subscriptions;
    using Api.Values.Subscriptions;
    using Contracts;
    using static LanguageExt.Prelude;

internal class PriceContinuousSubscription : ContinuousSubscription {
  readonly ISubscribe              _subscribe;
  readonly IUnsubscribe            _unsubscribe;
  readonly IContractSubscriptions  _contractSubscriptions;

  public PriceContinuousSubscription(SubscriptionID          id,
                                     ISubscribe              subscribe,
                                     IUnsubscribe            unsubscribe,
                                     IContractSubscriptions  contractSubscriptions,
                                     Contract                contract)
    : base(id, contract, contractSubscriptions, SubscriptionType.Price, subs => unsubscribe.UnsubscribePrice(subs.Contract)) {
    _subscribe = subscribe;
    _unsubscribe = unsubscribe;
    _contractSubscriptions = contractSubscriptions;
  }

  public override void Subscribe(Contract contract) {
    _subscribe.SubscribePrice(contract);
    // Only non-continuous contracts get this subscription set as the parent of their price
    // context.
    if (!contract.IsContinuous) {
      _contractSubscriptions.GetContext(contract.ID).Price.ParentSubscription = this;
    }
  }

  public override void Unsubscribe(Contract contract) {
    // The parent link is cleared before the price unsubscribe.
    _contractSubscriptions.GetContext(contract.ID).Price.ParentSubscription = None;
    _unsubscribe.UnsubscribePrice(contract);
  }
}
}
