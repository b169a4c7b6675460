using System.Collections.Generic;
using BRIRETO.Api.Msgs.Connection;
using BRIRETO.Api.Msgs.Order.Received.Users;

namespace BRIRETO.Api.Impl.Users.Sessions
{
    internal interface IProcessLoggedInUserClients
    {
        void Process(LoggedInUserSessionsMsg msg);
        void Process(IReadOnlyList<LoggedInUserSessionMsg> loggedInUserSessionMsgs);
        void Fill(IReadOnlyList<LoggedInUserSessionMsg> initdata);
    }
}
