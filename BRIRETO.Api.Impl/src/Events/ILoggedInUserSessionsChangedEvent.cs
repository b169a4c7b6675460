/*
 * Exposes LoggedUserSessionsChanged, a shorter name than the interface's, carrying
 * LoggedInUserSessionsChangedEventArgs.
 */
using BRIRETO.Api.Connection.Sessions;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface ILoggedInUserSessionsChangedEvent
    {
        event GFApiEventHandler<LoggedInUserSessionsChangedEventArgs> LoggedUserSessionsChanged;
    }
}
