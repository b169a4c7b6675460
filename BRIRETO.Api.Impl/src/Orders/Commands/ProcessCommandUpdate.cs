/*
 * Applies a server command update to the matching order, then refreshes the order's current
 * version and raises a client command-updated event.
 */
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Values.Orders;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Orders.Commands
{
	class ProcessCommandUpdate : IProcessCommandUpdate
	{
		readonly IOrders          _orders;
		readonly IRaiseCommandUpdatedEvent _raiseCommandUpdatedEvent;
		readonly IApiLog _log;

		public ProcessCommandUpdate(IOrders orders, IRaiseCommandUpdatedEvent raiseCommandUpdatedEvent, IApiLog log)
		{
			_orders = orders;
			_raiseCommandUpdatedEvent = raiseCommandUpdatedEvent;
			_log = log;
		}

		public void UpdateCommand(OrderCommandMsg msg)
		{
			// An update for an unknown order is only logged.
			_orders.Get(OrderID.Create(msg.OrderID)).Match(
				order => { UpdateCommand(msg, order); },
				() => { _log.LogCore($"Order {msg.OrderID} for Command {msg.ID} not found"); });
		}

		void UpdateCommand(OrderCommandMsg msg, Order order)
		{
			order.Commands.Lookup(CommandID.Create(msg.ID)).Match(
				command =>
				{
					// A known command changes only when the state differs, except for Create
					// commands, which take every update.
					if (command.State != msg.State || command.Type == CommandType.Create)
					{
						command.Update(msg);
						order.Versions.ReloadCurrent();
						RaiseCommandUpdated(order, command);
					}
				},
				() =>
				{
					// A new command is paired with the version stored under the same numeric ID,
					// and that version is pointed back at the command.
					var command = CommandFuncs.CreateUpdate(msg, order, order.Versions.Lookup(Api.Orders.Versions.VersionID.Create(msg.ID)).ValueUnsafe());
					order.Commands.Add(command);
					command
						.Version
						.Do(v => { v.Command = command; });

					// The current version is reloaded before the event so that handlers see it
					// refreshed.
					order.Versions.ReloadCurrent();
					RaiseCommandUpdated(order, command);
				});
		}


		void RaiseCommandUpdated(Order order, Command command)
		{
			_raiseCommandUpdatedEvent.Raise(order.ToClient(), command.ToClient());
		}
	}
}
