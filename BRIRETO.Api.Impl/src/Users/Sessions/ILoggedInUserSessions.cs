using System.Collections.Generic;
using BRIRETO.Api.Connection.Sessions;

namespace BRIRETO.Api.Impl.Users.Sessions
{
    internal interface ILoggedInUserSessions
    {
        void Set(IReadOnlyList<LoggedInUserSession> userSessions);
        IReadOnlyList<LoggedInUserSession> Get();
    }
}
