/*
 * Public face of bar subscriptions: it hands out the duration and description factories, forwards
 * Subscribe and Validate to IApiSubscribeBars and exposes the bar events. It keeps no state beyond
 * these injected collaborators.
 */
namespace BRIRETO.Api.Impl.Subscriptions.Bars {
using System.Collections.Generic;
using Api.Contracts;
using Api.Subscriptions;
using Api.Subscriptions.Bars;
using Api.Utils;
using Events;

internal class BarSubscriptionApi : IBarSubscriptionApi {
  public IBarDurationFactory Duration { get; }
  public IBarDescriptionFactory Description { get; }

  /// <summary>
  /// Handlers are stored on the injected event object, not here, so adding or removing them through
  /// this property changes that object's subscriber list.
  /// </summary>
  public event GFApiEventHandler<BarsReceivedEventArgs> BarsReceived {
    add { _barsReceivedEvent.BarsReceived += value; }
    remove { _barsReceivedEvent.BarsReceived -= value; }
  }

  /// <summary>
  /// Day bars have their own event object; ProcessBars raises a day-bar event only for DayBar
  /// subscriptions, after the general bar event.
  /// </summary>
  public event GFApiEventHandler<DayBarsReceivedEventArgs> DayBarsReceived {
    add { _dayBarsReceivedEvent.DayBarsReceived += value; }
    remove { _dayBarsReceivedEvent.DayBarsReceived -= value; }
  }

  readonly IApiSubscribeBars    _apiSubscribeBars;
  readonly IBarsReceivedEvent   _barsReceivedEvent;
  readonly IDayBarsReceivedEvent _dayBarsReceivedEvent;

  public BarSubscriptionApi(IApiSubscribeBars    apiSubscribeBars,
                            IBarDurationFactory  barDurationFactory,
                            IBarDescriptionFactory barDescriptionFactory,
                            IBarsReceivedEvent   barsReceivedEvent,
                            IDayBarsReceivedEvent dayBarsReceivedEvent) {
    _apiSubscribeBars = apiSubscribeBars;
    _barsReceivedEvent = barsReceivedEvent;
    _dayBarsReceivedEvent = dayBarsReceivedEvent;
    Duration = barDurationFactory;
    Description = barDescriptionFactory;
  }

  public IBarSubscription Subscribe(ContractID contractID,
                                    Duration duration,
                                    BarDescription description) =>
      _apiSubscribeBars.Subscribe(contractID, duration, description);

  public IReadOnlyList<string> Validate(ContractID contractID,
                                        Duration duration,
                                        BarDescription description) =>
      _apiSubscribeBars.Validate(contractID, duration, description);
}
}
