/*
 * Logs and sends a broker rejection for a command looked up by ID through IGetCommand.
 */
namespace BRIRETO.Api.Impl.Orders.Commands
{
	using System;
	using Api.Orders.Commands;
	using Logging;
	using Messages;
	using Msgs.Order.Admin.Sent;
	using Values.Orders;

	class RejectCommand : IRejectCommand
	{
		readonly ISendMsg    _sendMsg;
		readonly IGetCommand _getCommand;
		readonly IApiLog     _log;

		public RejectCommand(ISendMsg sendMsg, IGetCommand getCommand, IApiLog log)
		{
			_sendMsg    = sendMsg;
			_getCommand = getCommand;
			_log        = log;
		}

		public void Reject(CommandID commandID, string comments)
		{
			_getCommand.Get(commandID).Match(
				command => { Reject(command, comments); },
				() =>
				{
					// An unknown ID is an error for the caller rather than a silent no-op.
					throw new System.Collections.Generic.KeyNotFoundException(
						$"No Command with ID {commandID}");
				});
		}


		void Reject(Command command, string comments)
		{
			_log.LogApp($"Broker: Reject command request: {command}, comment: {comments}");
			// The message carries the command's identity and timestamp with state Rejected and the
			// comments passed through Truncate(64); the local Command object is not changed here.
			_sendMsg.Send(new RejectCommandMsg
			{
				ID = command.ID.Value, OrderID = command.Order.ID.Value,
				Type = command.Type, Timestamp = command.Timestamp,
				State = CommandState.Rejected,
				ResultComments = comments.Truncate(64)
			});
		}
	}
}
