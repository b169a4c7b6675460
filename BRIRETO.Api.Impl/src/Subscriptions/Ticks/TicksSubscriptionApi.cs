/*
 * Public entry point for tick data. Subscribe forwards to IApiSubscribeTicks, the Duration
 * property exposes the factory for building request durations, and TicksReceived passes handler
 * additions and removals straight to the injected ITicksReceivedEvent.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Ticks;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Subscriptions.Ticks
{
    class TicksSubscriptionApi : ITicksSubscriptionApi
    {
        readonly IApiSubscribeTicks _apiSubscribeTicks;
        readonly ITicksReceivedEvent _ticksReceivedEvent;
        /// <summary>
        /// Callers build the Duration argument for Subscribe through this factory; for example,
        /// Duration.Create(100) yields a Continuous duration with amount 100.
        /// </summary>
        public ITickDurationFactory Duration { get; }

        public event GFApiEventHandler<TicksReceivedEventArgs> TicksReceived
        {
            add => _ticksReceivedEvent.TicksReceived += value;
            remove => _ticksReceivedEvent.TicksReceived -= value;
        }

        public TicksSubscriptionApi(IApiSubscribeTicks apiSubscribeTicks, ITickDurationFactory tickDurationFactory, ITicksReceivedEvent ticksReceivedEvent)
        {
            Duration = tickDurationFactory;
            _apiSubscribeTicks = apiSubscribeTicks;
            _ticksReceivedEvent = ticksReceivedEvent;
        }

        public ITickSubscription Subscribe(ContractID contractID, Duration duration)
        {
            return _apiSubscribeTicks.Subscribe(contractID, duration);
        }
    }
}
