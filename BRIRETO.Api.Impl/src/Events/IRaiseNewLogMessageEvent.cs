/*
 * Raises a new log message with a LogCategory and its text.
 */
using BRIRETO.Api.Logging;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseNewLogMessageEvent
    {
        void Raise(LogCategory category, string message);
    }
}
