/*
 * Raises a change of logged-in user sessions with the full read-only list of sessions.
 */
using BRIRETO.Api.Connection.Sessions;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseLoggedInUserSessionsChangedEvent
    {
        void Raise(IReadOnlyList<LoggedInUserSession> loggedInUserSessions);
    }
}
