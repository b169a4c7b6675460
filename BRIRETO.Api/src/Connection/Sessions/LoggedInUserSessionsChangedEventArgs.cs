/*
 * Event data for ISessionsApi.LoggedInUserSessionsChanged. It holds the session list exactly as
 * passed in, without a null check.
 */
using System.Collections.Generic;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Connection.Sessions
{
    public sealed class LoggedInUserSessionsChangedEventArgs : GFApiEventArgs
    {
        public LoggedInUserSessionsChangedEventArgs(IReadOnlyList<LoggedInUserSession> loggedInUserSessions)
        {
            LoggedInUserSessions = loggedInUserSessions;
        }
        public IReadOnlyList<LoggedInUserSession> LoggedInUserSessions { get; }
    }
}
