/*
 * Looks up a command by its ID and, when one is found, logs the request and sends an accept
 * message. The message is built from the command's ID, its order's ID, its type and its timestamp.
 * An unknown ID raises KeyNotFoundException before anything is logged or sent.
 */
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Order.Admin.Sent;
using BRIRETO.Api.Orders.Commands;
using System;

namespace BRIRETO.Api.Impl.Orders.Commands
{
    internal class AcceptCommand : IAcceptCommand
    {
        private readonly ISendMsg _sendMsg;
        private readonly IGetCommand _getCommand;
        private readonly IApiLog _log;

        public AcceptCommand(
            ISendMsg sendMsg,
            IGetCommand getCommand,
            IApiLog log
            )
        {
            _sendMsg = sendMsg;
            _getCommand = getCommand;
            _log = log;
        }

        public void Accept(CommandID commandID)
        {
            // Match runs the private overload only when the lookup yields a command, and the empty
            // branch throws, so an unknown ID surfaces as an exception rather than as a silent
            // no-op.
            _getCommand.Get(commandID).Match(
                Accept,
                () => throw new System.Collections.Generic.KeyNotFoundException(string.Format("No Command with ID {0}", commandID)));
        }
        
        private void Accept(Command command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _log.LogApp("Broker: Accept command request: {0}", command);

            // The message copies plain values out of the command, so command.Order must be
            // non-null here because its ID is read.
            var msg = new AcceptCommandMsg()
            {
                ID = command.ID.Value,
                OrderID = command.Order.ID.Value,
                Type = command.Type,
                Timestamp = command.Timestamp
            };

            _sendMsg.Send(msg);
        }
    }
}
