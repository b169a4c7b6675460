/*
 * Builds a "KILL" server command from the trader ID and the auto-reconnect flag and sends it
 * through ISendServerCommand. The flag is formatted by bool.ToString, so a call with the default
 * produces "KILL <trader> False".
 */
using BRIRETO.Api.Utils;
using BRIRETO.Api.Msgs.Order.Admin.Sent;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Internal.Connection;
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Users;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders;

namespace BRIRETO.Api.Internal.Impl.Commands
{
    class SendKillUserCommand : ISendKillUserCommand
    {
        private readonly ISendServerCommand _sendServerCommand;

        public SendKillUserCommand(ISendServerCommand sendServerCommand)
        {
            _sendServerCommand = sendServerCommand;
        }

        public void Send(UserID traderID, bool disableAutoReconnect = false) =>
            _sendServerCommand.Send($"KILL {traderID} {disableAutoReconnect}");
    }
}
