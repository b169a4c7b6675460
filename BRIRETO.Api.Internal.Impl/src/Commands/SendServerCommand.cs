/*
 * Sends raw text commands to the order server after checking that the connection has admin rights
 * for ServerType.Order; without them it throws GFException before anything is sent. The hard
 * cancel, kill, zero-out and remove ticks commands all send through it, so this check applies to
 * them as well. The text passes through Truncate with a limit of 4000 before it goes into the
 * message.
 */
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Msgs.Order.Admin.Sent;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Impl.Connection;
using BRIRETO.Api.Internal.Connection;
using BRIRETO.Api.Exceptions;
using BRIRETO.Api.Msgs;

namespace BRIRETO.Api.Internal.Impl.Commands
{
    class SendServerCommand : ISendServerCommand
    {
        private readonly ISendMsg _sendMsg;
        private readonly IIsAdmin _isAdmin;

        public SendServerCommand(ISendMsg sendMsg, IIsAdmin isAdmin)
        {
            _sendMsg = sendMsg;
            _isAdmin = isAdmin;
        }

        public void Send(string message)
        {
            if (!_isAdmin.Get(ServerType.Order))
                throw new GFException("Requires Admin privileges");

            _sendMsg.Send(new ServerCommandMsg
            {
                Command = message.Truncate(4000)
            });
        }
    }
}
