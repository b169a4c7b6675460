/*
 * Two structurally identical payloads each pair a bar subscription with a batch of bars, and
 * handlers tell intraday from daily data only by which type they receive.
 */
namespace BRIRETO.Api.Subscriptions.Bars
{
    using BRIRETO.Api.Utils;
    using System;
    using System.Collections.Generic;

    public sealed class BarsReceivedEventArgs : GFApiEventArgs
    {
        public BarsReceivedEventArgs(IBarSubscription subscription, IReadOnlyList<Bar> bars)
        {
            Subscription = subscription ?? throw new ArgumentNullException(nameof(subscription));
            // Only null is rejected, so an empty list is valid; the subscription is checked first,
            // so when both are null the exception names it.
            Bars = bars ?? throw new ArgumentNullException(nameof(bars));
        }

        public IBarSubscription Subscription { get; }
        public IReadOnlyList<Bar> Bars { get; }
    }
    public sealed class DayBarsReceivedEventArgs : GFApiEventArgs
    {
        public DayBarsReceivedEventArgs(IBarSubscription subscription, IReadOnlyList<Bar> bars)
        {
            Subscription = subscription ?? throw new ArgumentNullException(nameof(subscription));
            Bars = bars ?? throw new ArgumentNullException(nameof(bars));
        }

        public IBarSubscription Subscription { get; }
        public IReadOnlyList<Bar> Bars { get; }
    }
    
}
