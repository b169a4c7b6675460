/*
 * Exposes TraderError, which carries TraderErrorEventArgs.
 */
using BRIRETO.Api.Traders;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface ITraderErrorEvent
    {
        event GFApiEventHandler<TraderErrorEventArgs> TraderError;
    }
}
