/*
 * Handles an incoming TicksMsg: it finds the subscription by ID, converts the ticks, updates the
 * subscription's last-update time, calls RemoveUnupdatable for historical messages, and raises the
 * ticks-received event with the client view. The returned sequence carries errors: it is empty on
 * success and holds one message when the ID is unknown.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Ticks;
using LanguageExt;
using static LanguageExt.Prelude;
using BRIRETO.Api.Impl.Utils;

namespace BRIRETO.Api.Impl.Subscriptions.Ticks
{
    internal class ProcessTicks : IProcessTicks
    {
        readonly ISubscriptions _subscriptions;
        readonly IRaiseTicksReceivedEvent _raiseTicksReceivedEvent;

        public ProcessTicks(ISubscriptions subscriptions, IRaiseTicksReceivedEvent raiseTicksReceivedEvent)
        {
            _subscriptions = subscriptions;
            _raiseTicksReceivedEvent = raiseTicksReceivedEvent;
        }

        public IEnumerable<string> Process(TicksMsg msg)
        {
            return _subscriptions.Get(Api.Subscriptions.SubscriptionID.Create(msg.SubscriptionID))
                                 .Match<Option<string>>(subscription =>
                                 {
                                     Process(msg, subscription);
                                     return None;
                                 },
                                                        () => $"Subscription {msg.SubscriptionID} not found");
        }

        void Process(TicksMsg msg, Subscription subscription)
        {
            var ticks = CreateTicks.ToDomain(msg);
            // An empty batch leaves LastUpdate unchanged. Otherwise LastUpdate takes the timestamp
            // of the last tick in message order.
            if (ticks.Any())
                subscription.LastUpdate = ticks.Last().Timestamp;
            if(msg.IsHistorical)
                _subscriptions.RemoveUnupdatable(subscription, ticks.Count);
            // The event is raised even for an empty batch.
            _raiseTicksReceivedEvent.Raise((ITickSubscription)subscription.ToClient(), ticks);
        }
    }
}
