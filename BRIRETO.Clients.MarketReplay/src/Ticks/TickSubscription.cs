/*
 * Tracks the tick subscription for one contract, plus the bar subscription IDs that depend on it.
 * Subscribe first drops any subscription it owns, then requests ticks starting from the last
 * unsubscription time, which starts as the beginning of the current UTC day. Shared being true
 * means no subscription is owned here, so Unsubscribe does nothing in that state.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions;

namespace BRIRETO.Clients.MarketReplay.Ticks
{
  internal class TickSubscription
  {
    readonly List<SubscriptionID> _barSubscriptions = new List<SubscriptionID>();

    public TickSubscription(IContract contract)
    {
      Contract = contract;
      Shared = true;
    }

    public DateTime UnsubscriptionTime { get; private set; } = DateTime.UtcNow.Date;

    public IContract Contract { get; }

    public ISubscription Subscription { get; set; }

    public bool Shared { get; private set; }

    ITalriTia Client
    {
      get
      {
        return Global.Client;
      }
    }

    internal void Unsubscribe()
    {
      if ((Subscription != null) && !Shared)
      {
        // When the connection is down, the remote call is skipped, but local state is still reset
        // below.
        if (Client.Connection.Aggregate.IsConnected)
        {
          Subscription.Unsubscribe();
        }

        // Recorded so the next Subscribe requests ticks from this moment.
        UnsubscriptionTime = DateTime.UtcNow;
        Subscription = null;
        Shared = true;
      }
    }

    internal void Subscribe()
    {
      Unsubscribe();

      Shared = false;
      Subscription = Client.Subscriptions.Ticks.Subscribe(Contract.ID, Client.Subscriptions.Ticks.Duration.Create(UnsubscriptionTime));
    }

    internal void AddBarSubscription(SubscriptionID subscriptionID)
    {
      if (!_barSubscriptions.Contains(subscriptionID))
        _barSubscriptions.Add(subscriptionID);
    }

    internal bool RemoveBarSubscription(SubscriptionID subscriptionID)
    {
      // True only if the ID was present and was the last one: with two IDs, the first removal
      // returns false and the second returns true.
      return _barSubscriptions.Remove(subscriptionID) && (_barSubscriptions.Count == 0);
    }

    internal bool HasBarSubscription(SubscriptionID barSubscriptionID)
    {
      return _barSubscriptions.Contains(barSubscriptionID);
    }
  }
}
