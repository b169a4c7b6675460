/*
 * Turns a price login response into a CurrentUser and passes it to the price state machine's
 * OnLoginProcessed.
 */
using BRIRETO.Api.Impl.Connection.Machine;
using BRIRETO.Api.Msgs.Users;
using BRIRETO.Api.Users;
using BRIRETO.Api.Msgs.Price.Received.Connection;
using System;

namespace BRIRETO.Api.Impl.Connection.Price
{
    internal class ProcessPriceLoginResponse : IProcessPriceLoginResponse
    {
        private readonly IPriceConnectionStateMachine _connectionStateMachine;

        public ProcessPriceLoginResponse(IPriceConnectionStateMachine connectionStateMachine)
        {
            _connectionStateMachine = connectionStateMachine;
        }

        public void Process(PriceLoginResponseMsg msg)
        {
            _connectionStateMachine.OnLoginProcessed(ToCurrentUser(msg.Self, msg.IsAdmin, msg.PasswordExpirationDate));
        }

        private CurrentUser ToCurrentUser(UserMsg userMsg, bool isAdmin, DateTime passwordExpirationDate)
        {
            // The user's ID, name and contact come from the response's Self message; the admin
            // flag and password expiry come from the response itself.
            return new CurrentUser(UserID.Create(userMsg.ID), userMsg.Name, userMsg.Contact, isAdmin, passwordExpirationDate);
        }
    }
}
