/*
 * Declares administrative server operations that each take a typed identifier or raw command text
 * and return nothing, so no result comes back through a return value.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Users;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using System;

namespace BRIRETO.Api.Internal.Commands
{
    public interface IServerCommandsApi
    {
        void SendCommand(string command);
        /// <summary>
        /// disableAutoReconnect defaults to false, so callers that omit it use the plain form.
        /// </summary>
        void KillUser(UserID traderID, bool disableAutoReconnect = false);
        void ZeroOutCash(AccountID accountID);
        void ZeroOutPositions(AccountID accountID);
        void HardCancel(OrderID orderID);
        void RemoveTicks(ContractID contractID, double price, DateTime timestamp);
    }
}
