/*
 * Builds Command instances for locally issued and server-reported commands, and converts a command
 * back into an OrderCommandMsg.
 */
namespace BRIRETO.Api.Impl.Orders.Commands;

using Api.Orders.Commands;
using Api.Utils;
using Api.Values.Orders;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;
using Version = BRIRETO.Api.Impl.Orders.Versions.Version;
using System.Linq;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using System;

internal static class CommandFuncs
{
	public static Command CreateNew(CommandID id,
				    CommandType type,
				    CommandState state,
					SubmissionType submissionType,
				    Order order)
	{
		// Stamped with the current UTC time; the result time stays DateTime.MinValue, text fields
		// are empty and no version is attached.
		return new Command(id, DateTime.UtcNow, type, state, "", DateTime.MinValue, "", "", submissionType, order, None);
	}

	public static Command CreateModify(CommandID id, Order order)
	{
		// The submission type is copied from the first entry of order.Commands.Values; First
		// throws InvalidOperationException if the order has no commands.
		return new Command(id, DateTime.UtcNow, CommandType.Modify, CommandState.Pending, "", DateTime.MinValue, "", "", order.Commands.Values.First().SubmissionType, order, None);
	}

	public static Command CreateInitial(OrderCommandMsg msg, Order order)
	{
		return CreateUpdate(msg, order, None);
	}

	/// <summary>
	/// Null comments and null app software from the message become empty strings; the other fields
	/// are copied as sent.
	/// </summary>
	public static Command CreateUpdate(OrderCommandMsg msg, Order order, Option<Version> version)
	{
		return new Command(CommandID.Create(msg.ID),
				    msg.Timestamp, msg.Type, msg.State, msg.ResultComments ?? string.Empty, msg.ResultTimestamp,
			    msg.ExchangeOrderID, msg.AppSoftware ?? string.Empty, msg.SubmissionType, order, version);
	}

	public static OrderCommandMsg ToMessage(this Command command, Option<Location> senderLocation, Option<Tag50> tag50)
	{
		// Only identity, type, timestamp, state and submission type go out, and the optional
		// location and Tag50 are sent as null when absent.
		return new OrderCommandMsg
		{
			ID           = command.ID.Value,
			OrderID      = command.Order.ID.Value,
			Type         = command.Type,
			Timestamp    = command.Timestamp,
			State        = command.State,
			SubmissionType = command.SubmissionType,
			SenderLocation = senderLocation.Map(l => l.ToString()).ValueUnsafe(),
			Tag50 = tag50.Map(t => t.Value).ValueUnsafe()
		};
	}
}
