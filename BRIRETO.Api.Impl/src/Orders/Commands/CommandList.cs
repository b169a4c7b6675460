/*
 * Keeps an order's commands sorted by CommandID, so the lowest ID is treated as the creation
 * command.
 */
using BRIRETO.Api.Orders.Commands;
using LanguageExt;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Orders.Commands;

internal class CommandList : SortedList<CommandID, Command>
{
	public Option<Command> GetCreationCommand => Values.HeadOrNone();

	/// <summary>
	/// Throws on a duplicate ID, whereas Set replaces the existing entry.
	/// </summary>
	public void Add(Command cmd)
	{
		base.Add(cmd.ID, cmd);
	}

	public void Set(Command command)
	{
		base[command.ID] = command;
	}
	
	public Option<Command> GetPendingCommand()
	{
		return Values.Find(command => command.State == Api.Values.Orders.CommandState.Pending);
	}
}
