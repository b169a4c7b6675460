/*
 * Represents one command on an order, with its type, state and result details, and updates it in
 * place from incoming command messages.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Orders.Commands;

using Api.Orders.Commands;
using Api.Values.Orders;
using LanguageExt;
using System;
using Version = BRIRETO.Api.Impl.Orders.Versions.Version;
using BRIRETO.Api.Msgs.Order.Received.Orders;

class Command : OrderChild<CommandID>
{
	public DateTime Timestamp { get; internal set; }
	public CommandType Type { get; }
	public CommandState State { get; private set; }

	public string ResultComments { get; private set; }

	public DateTime ResultTimestamp { get; internal set; }

	public Option<Version> Version { get; internal set; }

	public string ExchangeOrderID { get; private set; }
	public string AppSoftware { get; private set; }

	public SubmissionType SubmissionType { get; }

	/// <summary>
	/// Create always reads "Created" whatever its state. Modify and Cancel get their own wording
	/// for Pending and Succeeded, and every other pair falls back to type and state, such as
	/// "Modify Rejected".
	/// </summary>
	public string TypeState
	{
		get
		{
			switch (Type)
			{
				case CommandType.Create:
					return "Created";
				case CommandType.Modify:
					switch (State)
					{
						case CommandState.Pending:
							return "Modifying";
						case CommandState.Succeeded:
							return "Modified";
					}
					break;
				case CommandType.Cancel:
					switch (State)
					{
						case CommandState.Pending:
							return "Cancelling";
						case CommandState.Succeeded:
							return "Cancel succeeded";
					}
					break;
			}

			return $"{Type.ToString()} {State.ToString()}";
		}
	}

	internal Command(CommandID id,
	                 DateTime timestamp,
	                 CommandType type,
	                 CommandState state,
	                 string resultComments,
	                 DateTime resultTimestamp,
				     string exchangeOrderID,
				     string appSoftware,
				     SubmissionType submissionType,
	                 Order   order,
	                 Option<Version> version) : base(id, order)
	{
		Type             = type;
		Timestamp        = timestamp;
		State            = state;
		ResultComments   = resultComments;
		ResultTimestamp  = resultTimestamp;
		ExchangeOrderID  = exchangeOrderID;
		AppSoftware      = appSoftware;
		SubmissionType   = submissionType;
		Version          = version;
	}

	/// <summary>
	/// Refreshes state, result comments, result time and exchange order ID from the message; Type,
	/// Timestamp and Version are not touched here.
	/// </summary>
	internal void Update(OrderCommandMsg msg)
	{
		State          = msg.State;
		ResultComments = msg.ResultComments ?? string.Empty;
		ResultTimestamp = msg.ResultTimestamp;
		ExchangeOrderID = msg.ExchangeOrderID;
		// AppSoftware is taken from a message only while it is still empty, so the first non-empty
		// value is kept.
		if (string.IsNullOrEmpty(AppSoftware))
		{
			AppSoftware = msg.AppSoftware;
		}
	}

	public override string ToString()
	{
		return $"#{ID} {Type}";
	}
}
