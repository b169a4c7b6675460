/*
 * Converts session messages into domain sessions and stores them in ILoggedInUserSessions. Fill
 * only replaces the stored list and raises nothing. Process replaces it and then raises the
 * sessions-changed event.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Connection;
using BRIRETO.Api.Msgs.Order.Received.Users;

namespace BRIRETO.Api.Impl.Users.Sessions
{
    internal class ProcessLoggedInUserClients : IProcessLoggedInUserClients
    {
        public ProcessLoggedInUserClients(ILoggedInUserSessions loggedInUserSessions, IRaiseLoggedInUserSessionsChangedEvent raiseLoggedInUserSessionsChangedEvent)
        {
            _loggedInUserSessions = loggedInUserSessions;
            _raiseLoggedInUserSessionsChangedEvent = raiseLoggedInUserSessionsChangedEvent;
        }

        public void Process(LoggedInUserSessionsMsg msg)
        {
            Process(msg.LoggedInUserClients.NotNull().ToList());
        }

        public void Process(IReadOnlyList<LoggedInUserSessionMsg> loggedInUserSessionMsgs)
        {
            Fill(loggedInUserSessionMsgs);
            // Fill runs first, so the event carries the list just stored, the same one Get
            // returns.
            _raiseLoggedInUserSessionsChangedEvent.Raise(_loggedInUserSessions.Get());
        }

        public void Fill(IReadOnlyList<LoggedInUserSessionMsg> initdata)
        {
            // ToList materialises the conversion, so the store holds a fixed list and not a lazy
            // query over the messages.
            _loggedInUserSessions.Set(initdata.Select(MessageToDomainTransforms.ToDomain).ToList());
        }

        private readonly ILoggedInUserSessions _loggedInUserSessions;
        private readonly IRaiseLoggedInUserSessionsChangedEvent _raiseLoggedInUserSessionsChangedEvent;
    }
}
