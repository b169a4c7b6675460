/*
 * Exposes DomChanged, which carries DomChangedEventArgs.
 */
using BRIRETO.Api.Subscriptions.Doms;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IDomChangedEvent
    {
        event GFApiEventHandler<DomChangedEventArgs> DomChanged;
    }
}
