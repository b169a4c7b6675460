/*
 * Lists logged-in user sessions and disconnects one by its AppID string.
 * LoggedInUserSessionsChanged is raised when the list changes.
 */
using System.Collections.Generic;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Connection.Sessions
{
    public interface ISessionsApi
    {
        event GFApiEventHandler<LoggedInUserSessionsChangedEventArgs> LoggedInUserSessionsChanged;

        IReadOnlyList<LoggedInUserSession> GetLoggedInUserSessions();

        void DisconnectSession(string appID);
    }
}
