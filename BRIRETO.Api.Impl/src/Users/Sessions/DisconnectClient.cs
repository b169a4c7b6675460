/*
 * Asks the server to close a client session by sending a DisconnectSessionMsg carrying the given
 * application ID.
 */
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Order.Sent.Connection;

namespace BRIRETO.Api.Impl.Users.Sessions
{
    internal class DisconnectClient : IDisconnectClient
    {
        private readonly ISendMsg _sendMsg;

        public DisconnectClient(ISendMsg sendMsg)
        {
            _sendMsg = sendMsg;
        }

        public void Disconnect(string appID)
        {
            _sendMsg.Send(new DisconnectSessionMsg {AppID = appID});
        }
    }
}
