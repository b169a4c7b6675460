/*
 * Keeps price subscriptions open for contracts held in the client's accounts. After Start, a
 * completed login subscribes to every contract that appears in any account's average positions.
 * Each balance change then recomputes the set from positions with nonzero net volume. It
 * subscribes to newly positioned contracts and unsubscribes from those no longer held. The live
 * subscriptions are kept in _subscribed, which each update replaces with a new list.
 */
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Price;
using BRIRETO.Api.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Clients.WinForms.Classes
{
    public class PnlSubscriptionManager
    {
        private readonly ITalriTia _client;
        private IReadOnlyList<IPriceSubscription> _subscribed = new List<IPriceSubscription>();

        public PnlSubscriptionManager(ITalriTia client)
        {
            _client = client;
        }

        public void Start()
        {
            _client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            _client.Accounts.BalanceChanged += TalriTia_OnBalanceChanged;
        }

        private void TalriTia_OnBalanceChanged(ITalriTia client, BalanceChangedEventArgs e)
        {
            Update(client);
        }

        private void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs e)
        {
            // Login subscribes to every position key, including keys with zero net volume; the
            // next balance change prunes those.
            _subscribed = client.Accounts.Get()
                .SelectMany(a => a.AvgPositions.Select(pair => pair.Key))
                .Distinct()
                .Select(contract => client.Subscriptions.Price.Subscribe(contract.ID))
                .ToList();
        }

        private void Update(ITalriTia client)
        {
            List<IContract> positionedContracts = client.Accounts.Get()
                .SelectMany(a =>
                    a.AvgPositions
                        .Where(pair => pair.Value.Net.Volume != 0)
                        .Select(pair => pair.Key))
                .Distinct()
                .ToList();

            // The query is lazy, so Subscribe runs only when the ToList in the final assignment
            // enumerates it. By then the removals have already been computed.
            IEnumerable<IPriceSubscription> subscribe = positionedContracts
                .Except(_subscribed.Select(subs => subs.Contract))
                .Select(contract => client.Subscriptions.Price.Subscribe(contract.ID));

            // These are subscriptions whose contract no longer has a nonzero position anywhere;
            // each one is unsubscribed.
            List<IPriceSubscription> toUnsubscribe = _subscribed
                .Where(subs => !positionedContracts.Contains(subs.Contract))
                .Then(subs => subs.Unsubscribe())
                .ToList();

            // The kept subscriptions plus the new ones become the current set for the next update.
            _subscribed = _subscribed.Except(toUnsubscribe).Concat(subscribe).ToList();
        }
    }
}
