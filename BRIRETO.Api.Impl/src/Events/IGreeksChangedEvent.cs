/*
 * Exposes GreeksChanged, which carries GreeksChangedEventArgs.
 */
using BRIRETO.Api.Utils;
using BRIRETO.Api.Subscriptions.Greeks;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IGreeksChangedEvent
    {
        event GFApiEventHandler<GreeksChangedEventArgs> GreeksChanged;
    }
}
