/*
 * Hands out IDs from a counter raised with Interlocked.Increment, so the first ID is 1 and
 * concurrent callers get distinct values.
 */
using System.Threading;

namespace BRIRETO.Api.Impl.Subscriptions
{
	internal class SubscriptionIDStore : IGetNextSubscriptionID
	{
		private int _lastID;

		public global::BRIRETO.Api.Subscriptions.SubscriptionID Get() => global::BRIRETO.Api.Subscriptions.SubscriptionID.Create(Interlocked.Increment(ref _lastID));
	}
}
