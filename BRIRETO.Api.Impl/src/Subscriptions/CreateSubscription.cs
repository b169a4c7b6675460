/*
 * Builds subscription objects for each data kind, each with a fresh ID from the shared ID source
 * and an unsubscribe callback that routes back into the unsubscribe service. Price, histogram, DOM
 * and implied-volatility subscriptions share one open-ended duration through the private Create
 * helper. Tick and bar subscriptions take the caller's duration instead. The continuous variants
 * get their own subscription classes, which keep the subscribe and unsubscribe services and the
 * per-contract subscription contexts. Nothing is registered or sent here; callers such as the
 * subscribe service add and send the result.
 */
using System;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Subscriptions.Continuous;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Api.Subscriptions.Doms;
using BRIRETO.Api.Subscriptions.Histograms;
using BRIRETO.Api.Subscriptions.Price;
using BRIRETO.Api.Subscriptions.Ticks;
using BRIRETO.Api.Values.Subscriptions;

namespace BRIRETO.Api.Impl.Subscriptions
{
	internal class CreateSubscription : ICreateSubscription
	{
		private readonly IGetNextSubscriptionID _getNextSubscriptionID;
		private readonly IUnsubscribe _unsubscribe;
		private readonly IContractSubscriptions _contractSubscriptions;

		public CreateSubscription(IGetNextSubscriptionID getNextSubscriptionID, IUnsubscribe unsubscribe, 
			IContractSubscriptions contractSubscriptions)
		{
			_getNextSubscriptionID = getNextSubscriptionID;
			_unsubscribe = unsubscribe;
			_contractSubscriptions = contractSubscriptions;
		}

		/// <summary>
		/// Every factory method below calls this exactly once, so each created subscription carries
		/// its own ID.
		/// </summary>
		private global::BRIRETO.Api.Subscriptions.SubscriptionID NextID()
		{
			return _getNextSubscriptionID.Get();
		}

		public Subscription CreateTick(Contract contract, Duration duration)
		{
			// Ticks use a bar description of type Tick with interval 0, and the unsubscribe
			// callback is the method group that receives the subscription itself.
			return new Subscription(NextID(), contract, duration, new BarDescription(SubscriptionType.Tick, 0), _unsubscribe.UnsubscribeTick);
		}

		public Subscription CreatePrice(Contract contract)
		{
			// The lambda ignores its subscription argument and unsubscribes by the captured
			// contract instead.
			return Create(NextID(), contract, SubscriptionType.Price, a => _unsubscribe.UnsubscribePrice(contract));

		}

		public ContinuousSubscription CreatePriceContinuous(ISubscribe subscribing, Contract contract)
		{
			return new PriceContinuousSubscription(NextID(), subscribing, _unsubscribe, _contractSubscriptions, contract);
		}

		public Subscription CreateHistogram(Contract contract)
		{

			return Create(NextID(), contract, SubscriptionType.Histogram, a => _unsubscribe.UnsubscribeHistogram(contract));
		}

		public ContinuousSubscription CreateHistogramContinuous(ISubscribe subscribing, Contract contract)
		{
			return new HistogramContinuousSubscription(NextID(), subscribing, _unsubscribe, _contractSubscriptions, contract);
		}

		public Subscription CreateDom(Contract contract)
		{
			return Create(NextID(), contract, SubscriptionType.DOM, a => _unsubscribe.UnsubscribeDom(contract));
		}

		public ContinuousSubscription CreateDomContinuous(ISubscribe subscribing, Contract contract)
		{
			return new DOMContinuousSubscription(NextID(), subscribing, _unsubscribe, _contractSubscriptions, contract);
		}

		public Subscription CreateBar(Contract contract, Duration duration, BarDescription description)
		{
			return new Subscription(NextID(), contract, duration, description, _unsubscribe.UnsubscribeBar);
		}

		private Subscription Create(global::BRIRETO.Api.Subscriptions.SubscriptionID id, Contract contract, SubscriptionType type, Action<Subscription> unsubscribe)
		{
			// The Continuous continuity is what makes ToMessage mark these requests as Subscribe
			// rather than Load.
			return new Subscription(id, contract, new Duration(DateTime.MaxValue, null, 0, Continuity.Continuous),
				new BarDescription(type, 0), unsubscribe: unsubscribe);
		}

		public Subscription CreateImpliedVolatility(Contract contract) =>
			Create(NextID(), contract, SubscriptionType.ImpliedVolatility, a => _unsubscribe.UnsubscribeVolatility(contract));
	}
}
