/*
 * Exposes NewLogMessage, which carries NewLogMessageEventArgs.
 */
using BRIRETO.Api.Logging;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface INewLogMessageEvent
    {
        event GFApiEventHandler<NewLogMessageEventArgs> NewLogMessage;
    }
}
