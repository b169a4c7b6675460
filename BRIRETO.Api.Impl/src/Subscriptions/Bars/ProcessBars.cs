/*
 * Handles incoming bar messages: it finds the subscription by message ID, converts the bars,
 * updates the subscription and raises the bar events to clients. Messages for unknown
 * subscriptions are only logged and dropped.
 */
namespace BRIRETO.Api.Impl.Subscriptions.Bars {
using System;
using System.Linq;
  using Api.Msgs.Price.Received.Subscriptions;
using Api.Subscriptions;
using Api.Subscriptions.Bars;
using Api.Values.Subscriptions;
using Events;
using Logging;
using Utils;
using SubscriptionID = Api.Subscriptions.SubscriptionID;

internal class ProcessBars : IProcessBars {
  readonly ISubscriptions      _subscriptions;
  readonly IRaiseBarsReceivedEvent   _raiseBarsReceivedEvent;
  readonly IRaiseDayBarsReceivedEvent _raiseDayBarsReceivedEvent;
  readonly IApiLog             _log;

  public ProcessBars(ISubscriptions       subscriptions,
                     IRaiseBarsReceivedEvent raiseBarsReceivedEvent,
                     IRaiseDayBarsReceivedEvent  raiseDayBarsReceivedEvent,
                     IApiLog              log) {
    _subscriptions = subscriptions;
    _raiseBarsReceivedEvent = raiseBarsReceivedEvent;
    _raiseDayBarsReceivedEvent = raiseDayBarsReceivedEvent;
    _log = log;
  }

  public void Process(BarsMsg msg) {
    _subscriptions.Get(SubscriptionID.Create(msg.SubscriptionID))
                  .Match(subscription => { Process(msg, subscription); },
                         () => { _log.LogCore($"Subscription {msg.SubscriptionID} not found"); });
  }

  void Process(BarsMsg msg, Subscription subscription) {
    var bars = msg.Bars.NotNull().Select(CreateBar.Create).ToArray();

    if (bars.Any()) {
      // LastUpdate becomes the open time of the last bar in message order; an empty message leaves
      // it unchanged.
      subscription.LastUpdate = bars.Last().OpenTimestamp;
    }

    // Single-bar messages on updatable subscriptions are not logged, which keeps streaming updates
    // out of the log.
    if (bars.Length > 1 || !subscription.Updatable) {
      _log.LogCore($"{msg.SubscriptionID} {subscription.Contract}: {bars.Length} Bars {msg.Fields()}");
    }

    // Runs before the events and receives the bar count; the events still fire when the message
    // carried no bars.
    _subscriptions.RemoveUnupdatable(subscription, bars.Length);
    var client = (IBarSubscription) subscription.ToClient();
    _raiseBarsReceivedEvent.Raise(client, bars);
    // Day-bar subscriptions get both events with the same client object and bar array.
    if(IsDayBar(subscription)) {
      _raiseDayBarsReceivedEvent.Raise(client, bars);
    }
  }

  static bool IsDayBar(Subscription subscription) => subscription.Type == SubscriptionType.DayBar;
}
}
