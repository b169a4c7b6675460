/*
 * Per-contract, per-kind sharing state: a reference count of subscribers plus the shared
 * subscription and parent subscription, both None until set. The counter changes only one step at
 * a time.
 */
using BRIRETO.Api.Impl.Subscriptions;
using LanguageExt;

namespace BRIRETO.Api.Impl.Subscriptions
{
	internal class SubscriptionContext
	{
		internal int Counter { get; private set; }
		internal void Increment() => Counter++;
		internal void Decrement() => Counter--;

		internal Option<Subscription> Subscription { get; set; } = Prelude.None;
		internal Option<Subscription> ParentSubscription { get; set; } = Prelude.None;
	}
}
