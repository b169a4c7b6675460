/*
 * Exposes logged-in sessions to client code. Reads come from the shared session store, and
 * disconnect requests go out through IDisconnectClient. Subscriptions to
 * LoggedInUserSessionsChanged are forwarded to the event source object, which holds the handlers.
 * The constructor is internal, so only this library creates instances.
 */
using System.Collections.Generic;
using BRIRETO.Api.Connection.Sessions;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Users.Sessions
{
    public class SessionsApi : ISessionsApi
    {
        public event GFApiEventHandler<LoggedInUserSessionsChangedEventArgs> LoggedInUserSessionsChanged
        {
            add => _loggedInUserSessionsChangedEvent.LoggedUserSessionsChanged += value;
            remove => _loggedInUserSessionsChangedEvent.LoggedUserSessionsChanged -= value;
        }

        internal SessionsApi(ILoggedInUserSessions loggedInUserSessions, IDisconnectClient disconnectClient, ILoggedInUserSessionsChangedEvent loggedInUserSessionsChangedEvent)
        {
            _loggedInUserSessions = loggedInUserSessions;
            _disconnectClient = disconnectClient;
            _loggedInUserSessionsChangedEvent = loggedInUserSessionsChangedEvent;
        }

        public IReadOnlyList<LoggedInUserSession> GetLoggedInUserSessions()
        {
            return _loggedInUserSessions.Get();
        }
        
        public void DisconnectSession(string appID)
        {
            // Only sends the request; the stored session list is left as it is.
            _disconnectClient.Disconnect(appID);
        }        

        private readonly ILoggedInUserSessions _loggedInUserSessions;
        private readonly IDisconnectClient _disconnectClient;
        private readonly ILoggedInUserSessionsChangedEvent _loggedInUserSessionsChangedEvent;
    }
}
