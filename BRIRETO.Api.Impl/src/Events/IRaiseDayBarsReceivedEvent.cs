/*
 * Raises received day bars for an IBarSubscription; the signature matches the plain bars
 * interface.
 */
using BRIRETO.Api.Impl.Subscriptions.Bars;
using BRIRETO.Api.Subscriptions.Bars;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseDayBarsReceivedEvent
    {
        void Raise(IBarSubscription subscription, IReadOnlyList<Bar> bars);
    }
}
