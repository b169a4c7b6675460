/*
 * Turns client requests for price, DOM, histogram and implied-volatility data into subscriptions,
 * shared as one per contract and data kind. Each method reads the contract's subscription context.
 * If its counter is above zero, the stored subscription is returned and the counter is raised.
 * Otherwise a new subscription is created and stored in the context. It is then either registered
 * and handed to the continuous-subscription machine, or registered and sent through Subscribe.
 * Subscribe checks the outgoing message against price restraints and, when the check fails,
 * dispatches an empty final packet locally instead of sending.
 */
using System;
using System.Linq;
using BRIRETO.Api.Impl.Subscriptions.Continuous;
using BRIRETO.Api.Impl.Subscriptions.Price;
using BRIRETO.Api.Msgs.Price;
using BRIRETO.Api.Msgs.Price.Sent.Subscriptions;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Subscriptions
{
	internal class SubscribeImpl : ISubscribe
	{
		private readonly IContinuousSubscriptionMachine _continuousSubscriptionMachine;
		private readonly ISubscriptions _subscriptions;
		private readonly Threading.IApiInvoke _apiInvoke;
		private readonly IMessageManager _messageManager;
		private readonly Messages.Price.ISendInternalPriceMsg _sendInternalPriceMsg;
		private readonly PriceRestraints _priceRestraints;
		private readonly IContractSubscriptions _contractSubscriptions;
		private readonly ICreateSubscription _createSubscription;
		private readonly Options.ClientVolatilityCalculator _clientVolatilityCalculator;

		public SubscribeImpl(IContinuousSubscriptionMachine continuousSubscriptionMachine,
			ISubscriptions subscriptions, Threading.IApiInvoke apiInvoke, IMessageManager messageManager, 
			Messages.Price.ISendInternalPriceMsg sendInternalPriceMsg,
			PriceRestraints priceRestraints, IContractSubscriptions contractSubscriptions,
			ICreateSubscription createSubscription, Options.ClientVolatilityCalculator clientVolatilityCalculator)
		{
			_continuousSubscriptionMachine = continuousSubscriptionMachine;
			_subscriptions = subscriptions;
			_apiInvoke = apiInvoke;
			_messageManager = messageManager;
			_sendInternalPriceMsg = sendInternalPriceMsg;
			_priceRestraints = priceRestraints;
			_contractSubscriptions = contractSubscriptions;
			_createSubscription = createSubscription;
			_clientVolatilityCalculator = clientVolatilityCalculator;
		}

		public Subscription SubscribePrice(Contracts.Contract contract)
		{
			// Contracts of kind Continuous are refused here, while contracts with IsContinuous set
			// still take the continuous path below.
			if (contract.ContractKind == Values.Contracts.ContractKind.Continuous)
				throw new Exceptions.GFException($"Cannot subscribe to {Values.Contracts.ContractKind.Continuous}");

			var subscriptionContext = _contractSubscriptions.GetContext(contract.ID);
			// A counter above zero means a live subscription exists, so it is reused. For example,
			// two calls for one contract return the same object and leave the counter at 2.
			// ValueUnsafe relies on Subscription being set whenever the counter is positive.
			if (subscriptionContext.Price.Counter > 0)
			{
				subscriptionContext.Price.Increment();
				return subscriptionContext.Price.Subscription.ValueUnsafe();
			}

			// Continuous subscriptions are only registered locally; no subscribe message is sent
			// here, as the continuous machine takes over.
			if (contract.IsContinuous)
			{
				var subscription = _createSubscription.CreatePriceContinuous(this, contract);
				subscriptionContext.Price.Subscription = subscription;
				AddSubscription(subscription);
				_continuousSubscriptionMachine.Subscribe(subscription);
				subscriptionContext.Price.Increment();
				return subscription;

			}

			// The parent contract, if any, is price-subscribed first, which raises the parent's
			// own counter as well.
			contract.ParentContract.IfSome(pc => { SubscribePrice(pc); });

			var sub = _createSubscription.CreatePrice(contract);
			subscriptionContext.Price.Subscription = sub;
			Subscribe(sub);
			// The counter is raised last, so a throw in validation or registration leaves it
			// unchanged.
			subscriptionContext.Price.Increment();

			return sub;
		}

		public Subscription SubscribeDom(Contracts.Contract contract)
		{
			if (contract.ContractKind == Values.Contracts.ContractKind.Continuous)
				throw new Exceptions.GFException($"Cannot subscribe to {Values.Contracts.ContractKind.Continuous}");

			var subscriptionContext = _contractSubscriptions.GetContext(contract.ID);
			if (subscriptionContext.Dom.Counter > 0)
			{
				subscriptionContext.Dom.Increment();
				return subscriptionContext.Dom.Subscription.ValueUnsafe();
			}

			if (contract.IsContinuous)
			{
				var subscription = _createSubscription.CreateDomContinuous(this, contract);
				subscriptionContext.Dom.Subscription = subscription;

				AddSubscription(subscription);
				_continuousSubscriptionMachine.Subscribe(subscription);

				subscriptionContext.Dom.Increment();
				return subscription;
			}

			var sub = _createSubscription.CreateDom(contract);
			subscriptionContext.Dom.Subscription = sub;

			Subscribe(sub);

			subscriptionContext.Dom.Increment();
			return sub;
		}

		public Subscription SubscribeHistogram(Contracts.Contract contract)
		{
			if (contract.ContractKind == Values.Contracts.ContractKind.Continuous)
				throw new Exceptions.GFException($"Cannot subscribe to {Values.Contracts.ContractKind.Continuous}");

			var subscriptionContext = _contractSubscriptions.GetContext(contract.ID);
			if (subscriptionContext.Histogram.Counter > 0)
			{
				subscriptionContext.Histogram.Increment();
				return subscriptionContext.Histogram.Subscription.ValueUnsafe();
			}

			// Only a first subscriber clears the contract's histogram; later subscribers reuse it
			// as it stands.
			contract.ClearHistogram();

			if (contract.IsContinuous)
			{
				var subscription = _createSubscription.CreateHistogramContinuous(this, contract);
				subscriptionContext.Histogram.Subscription = subscription;
				AddSubscription(subscription);
				_continuousSubscriptionMachine.Subscribe(subscription);

				subscriptionContext.Histogram.Increment();
				return subscription;
			}

			var sub = _createSubscription.CreateHistogram(contract);
			subscriptionContext.Histogram.Subscription = sub;

			Subscribe(sub);

			subscriptionContext.Histogram.Increment();
			return sub;
		}

		public Subscription SubscribeImpliedVolatility(Contracts.Contract contract)
		{
			// Implied volatility is accepted only for option contracts.
			if (!contract.IsOption)
				throw new Exceptions.GFException("Cannot subscribe to non-Options");

			var subscriptionContext = _contractSubscriptions.GetContext(contract.ID);
			if (subscriptionContext.ImpliedVolatility.Counter > 0)
			{
				subscriptionContext.ImpliedVolatility.Increment();
				return subscriptionContext.ImpliedVolatility.Subscription.ValueUnsafe();
			}

			var sub = _createSubscription.CreateImpliedVolatility(contract);
			subscriptionContext.ImpliedVolatility.Subscription = sub;
			// The parent's price subscription, if there is a parent, is passed to the client-side
			// calculator along with the new subscription before it is sent. Optional turns a null
			// result into None.
			var priceSub = contract.ParentContract.Bind(pc=>Prelude.Optional(SubscribePrice(pc)));
			_clientVolatilityCalculator.Subscribe(sub, priceSub);
			Subscribe(sub);

			subscriptionContext.ImpliedVolatility.Increment();
			return sub;
		}


		/// <summary>
		/// The subscription is registered before its message is built, so a validation or
		/// duplicate-ID error aborts before anything is sent.
		/// </summary>
		public void Subscribe(Subscription sub)
		{
			AddSubscription(sub);

			var subscribeMessage = sub.ToMessage();

			if (_priceRestraints.Validate(subscribeMessage))
			{
				_messageManager.Send(subscribeMessage);
			}
			else
			{
				// A request rejected by the price restraints gets an empty final packet, queued
				// through the API invoker rather than dispatched inline.
				_apiInvoke.BeginInvoke(() =>
				{
					_sendInternalPriceMsg.Dispatch(SubscribeMsgFuncs.GetFinalPacket(subscribeMessage));
				});
			}
		}

		/// <summary>
		/// Throws on validation errors, joined with "; ", or on an ID already in the store. Both
		/// checks run before the store is changed.
		/// </summary>
		private void AddSubscription(Subscription subscription)
		{
			ValidateSubscription.Validate(subscription).IfAny(errors =>
				{
					throw new Exception("Invalid subscription: " + string.Join("; ", errors.ToArray()));
				});

			if (_subscriptions.Get(subscription.ID).IsSome)
				throw new Exception($"Subscription {subscription.ID} already exists");
			
			_subscriptions.Add(subscription);
		}
	}
}
