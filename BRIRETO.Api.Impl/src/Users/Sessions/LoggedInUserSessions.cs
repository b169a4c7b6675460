/*
 * Holds the current logged-in sessions as one list reference. Set swaps the whole list and Get
 * returns it as is; before any Set, Get returns an empty list.
 */
using System.Collections.Generic;
using BRIRETO.Api.Connection.Sessions;

namespace BRIRETO.Api.Impl.Users.Sessions
{
    internal class LoggedInUserSessions : ILoggedInUserSessions
    {
        private IReadOnlyList<LoggedInUserSession> _userSessions =  new List<LoggedInUserSession>();

        public void Set(IReadOnlyList<LoggedInUserSession> userSessions)
        {
            _userSessions = userSessions;
        }

        public IReadOnlyList<LoggedInUserSession> Get()
        {
            return _userSessions;
        }
    }
}
