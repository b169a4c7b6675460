/*
 * Keeps all subscriptions in a dictionary keyed by subscription ID. Clear also wipes the
 * per-contract contexts, so reference counts start again from zero.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Subscriptions;
using LanguageExt;

namespace BRIRETO.Api.Impl.Subscriptions
{
	internal class SubscriptionsStore : ISubscriptions
	{
		private readonly IContractSubscriptions _contractSubscriptions;

		private readonly IDictionary<global::BRIRETO.Api.Subscriptions.SubscriptionID, Subscription> _subscriptions = 
			new Dictionary<global::BRIRETO.Api.Subscriptions.SubscriptionID, Subscription>();

		public SubscriptionsStore(IContractSubscriptions contractSubscriptions) => _contractSubscriptions = contractSubscriptions;

		public IReadOnlyList<Subscription> Get()
		{
			return _subscriptions.Values.ToList();
		}

		public Option<Subscription> Get(global::BRIRETO.Api.Subscriptions.SubscriptionID id)
		{
			// An unknown ID gives None rather than throwing.
			return _subscriptions.Lookup(id);
		}

		public void Add(Subscription subscription)
		{
			// Dictionary.Add throws on a duplicate ID, which is why SubscribeImpl checks before
			// adding.
			_subscriptions.Add(subscription.ID, subscription);
		}

		public void Remove(global::BRIRETO.Api.Subscriptions.SubscriptionID id)
		{
			// Removing an ID that is not present does nothing.
			_subscriptions.Remove(id);
		}

		public void Clear()
		{
			_subscriptions.Clear();
			_contractSubscriptions.Clear();
		}

		/// <summary>
		/// Updatable subscriptions are always kept; a non-updatable one is dropped only when
		/// countReceived is 0.
		/// </summary>
		public void RemoveUnupdatable(Subscription subscription, int countReceived)
		{
			if (subscription.Updatable)
				return;
			if (countReceived == 0)
				_subscriptions.Remove(subscription.ID);
		}
	}
}
