/*
 * Declares the contract for sending a kill-user command for a trader, with an optional flag to
 * disable auto reconnect.
 */
using BRIRETO.Api.Users;

namespace BRIRETO.Api.Internal.Impl.Commands
{
    internal interface ISendKillUserCommand
    {
        void Send(UserID traderID, bool disableAutoReconnect = false);
    }
}
