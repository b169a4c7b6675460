/*
 * Builds SendChatMsg messages, either plain chat or alerts, for a recipient identified by user ID,
 * and sends them synchronously through ISendMsg.
 */
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Traders;
using BRIRETO.Api.Impl.Users;
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Order.Sent.Messages;
using BRIRETO.Api.Users;

namespace BRIRETO.Api.Impl.Messaging.Chat
{
    internal class SendChatMessage : ISendChatMessage
    {
        private readonly ISendMsg _sendMsg;
        private readonly ITraders _traders;
        private readonly IUserRelations _userRelations;
        private readonly IApiLog _log;

        public SendChatMessage(ISendMsg sendMsg, ITraders traders, IUserRelations userRelations, IApiLog log)
        {
            _sendMsg = sendMsg;
            _traders = traders;
            _userRelations = userRelations;
            _log = log;
        }

        public void SendMessage(UserID id, string message)
        {
            _sendMsg.Send(MakeMessage(id, false, message));
        }

        public void SendAlert(UserID id, string message)
        {
            _sendMsg.Send(MakeMessage(id, true, message));
        }

        /// <summary>
        /// The text is cut to 4000 characters. The recipient goes out as its raw ID value, and
        /// nothing checks that this user exists.
        /// </summary>
        private IMsg MakeMessage(UserID id, bool isAlert, string message)
        {
            return new SendChatMsg
            {
                ToUserID = id.Value,
                Message = message.Truncate(4000),
                IsAlert = isAlert
            };
        }
    }
}
