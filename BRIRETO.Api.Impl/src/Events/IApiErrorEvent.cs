/*
 * Exposes the Error event, which carries ErrorEventArgs.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IApiErrorEvent
    {
        event GFApiEventHandler<ErrorEventArgs> Error;
    }
}
