/*
 * Looks a command up by scanning every order's commands in turn, returning the first match or
 * None.
 */
using BRIRETO.Api.Orders.Commands;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Orders.Commands
{
	class GetCommand :
		IGetCommand
	{
		readonly IOrders _orders;

		public GetCommand(IOrders orders)
		{
			_orders = orders;
		}

		public Option<Command> Get(CommandID commandID)
		{
			foreach (var order in _orders.Get())
			{
				order.Commands.TryGetValue(commandID, out var command);
				if (command != null)
					return command;
			}

			return None;
		}
	}
}
