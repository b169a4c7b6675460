/*
 * Event data pairing a tick subscription with the batch of ticks it delivered. Both arguments are
 * required: a null subscription or a null list throws ArgumentNullException, so handlers never see
 * null here.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Subscriptions.Ticks
{
    public sealed class TicksReceivedEventArgs : GFApiEventArgs
    {
        public TicksReceivedEventArgs(ITickSubscription subscription, IReadOnlyList<Tick> ticks)
        {
            Subscription = subscription ?? throw new ArgumentNullException(nameof(subscription));
            Ticks = ticks ?? throw new ArgumentNullException(nameof(ticks));
        }

        public ITickSubscription Subscription { get; }
        public IReadOnlyList<Tick> Ticks { get; }
    }
}
