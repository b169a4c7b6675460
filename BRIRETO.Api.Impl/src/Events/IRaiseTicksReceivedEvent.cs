/*
 * Raises received ticks for an ITickSubscription, passing the ticks as a read-only list.
 */
using BRIRETO.Api.Impl.Subscriptions.Ticks;
using BRIRETO.Api.Subscriptions.Ticks;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseTicksReceivedEvent
    {
        void Raise(ITickSubscription subscription, IReadOnlyList<Tick> ticks);
    }
}
