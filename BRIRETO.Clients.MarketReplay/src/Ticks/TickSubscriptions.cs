/*
 * Registry of tick subscriptions keyed by contract; there is at most one per contract because Add
 * overwrites. A lookup by subscription first matches a tick subscription's own ID when its
 * description is of tick type, then falls back to a bar subscription ID registered on any entry.
 * ID lookups scan all values in order and return the first match or null.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Values.Subscriptions;

namespace BRIRETO.Clients.MarketReplay.Ticks
{
  internal class TickSubscriptions
  {
    readonly SortedList<IContract, TickSubscription> _subscriptions = new SortedList<IContract, TickSubscription>();

    public TickSubscription this[IContract contract]
    {
      get
      {
        // A missing contract yields null instead of the KeyNotFoundException that the SortedList
        // indexer throws.
        if (!_subscriptions.ContainsKey(contract))
          return null;

        return _subscriptions[contract];
      }
    }

    public TickSubscription this[ISubscription subscription]
    {
      get
      {
        if (subscription.Description.Type == SubscriptionType.Tick)
        {
          TickSubscription ts = this[subscription.ID];

          if (ts != null)
            return ts;
        }

        return Find(subscription.ID);
      }
    }

    public TickSubscription this[SubscriptionID tickSubscriptionID]
    {
      get
      {
        // Entries without a live subscription are skipped, so an unsubscribed entry never matches.
        return _subscriptions.Values.FirstOrDefault(ts => (ts.Subscription != null) && (ts.Subscription.ID == tickSubscriptionID));
      }
    }

    public TickSubscription Find(SubscriptionID barSubscriptionID)
    {
      return _subscriptions.Values.FirstOrDefault(ts => ts.HasBarSubscription(barSubscriptionID));
    }

    internal void Add(TickSubscription ts)
    {
      _subscriptions[ts.Contract] = ts;
    }

    internal List<TickSubscription> RemoveAll()
    {
      // The copy is taken before clearing, so the returned list still holds every removed entry.
      List<TickSubscription> ret = new List<TickSubscription>(_subscriptions.Values);

      _subscriptions.Clear();

      return ret;
    }
  }
}
