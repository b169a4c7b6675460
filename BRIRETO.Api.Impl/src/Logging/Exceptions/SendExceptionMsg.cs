/*
 * Sends an ExceptionMsg carrying an optional text and an optional exception rendered with
 * ToString. Any text is logged under Core before sending. The three Send overloads only choose
 * which of the two parts are present.
 */
using System;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Order.Sent.Connection;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Logging.Exceptions
{
    internal class SendExceptionMsg : ISendExceptionMsg
    {
        private readonly ISendMsg _sendMsg;
        private readonly IApiLog _log;

        public SendExceptionMsg(ISendMsg sendMsg, IApiLog log)
        {
            _sendMsg = sendMsg;
            _log = log;
        }

        public void Send(string message)
        {
            Execute(message, None);
        }

        public void Send(Exception exception)
        {
            Execute(None, exception);
        }

        public void Send(string message, Exception exception)
        {
            Execute(message, exception);
        }

        private void Execute(Option<string> message, Option<Exception> exception)
        {
            try
            {
                message.IfSome(_log.LogCore);
                // ValueUnsafe gives null for an absent part, so the missing field of the message
                // is left null.
                _sendMsg.Send(new ExceptionMsg
                {
                    Message = message.ValueUnsafe(),
                    Exception = exception.Map(e => e.ToString()).ValueUnsafe()
                });
            }
            catch (Exception ex)
            {
                // A failure while logging or sending is written to the Core log and not rethrown.
                _log.LogCore("{0}: {1}", nameof(SendExceptionMsg), ex);
            }            
        }
    }
}
