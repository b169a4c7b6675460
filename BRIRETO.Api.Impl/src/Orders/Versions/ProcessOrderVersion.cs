/*
 * Applies incoming NewOrderVersionMsg messages to orders held in IOrders. Each message builds a
 * Version linked to the command whose ID equals the message's version ID, and that Version is
 * stored in the order's version list. Process logs when the order is missing, while ProcessInit
 * skips a missing order silently but logs a missing command.
 */
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Orders.Versions
{
	internal class ProcessOrderVersion : IProcessOrderVersion
	{
		private readonly IApiLog _log;
		private readonly IOrders _orders;

		public ProcessOrderVersion(IOrders orders, IApiLog log)
		{
			_orders = orders;
			_log = log;
		}

		public void Process(NewOrderVersionMsg msg)
		{
			_orders.Get(OrderID.Create(msg.OrderID))
				.Match(
					order => { order.Versions.AddOrReplace(Create(msg, order)); },
					() => { _log.LogCore($"Order {msg.OrderID} for version {msg.ID} not found"); });
		}

		public void ProcessInit(NewOrderVersionMsg versionData)
		{
			_orders.Get(OrderID.Create(versionData.OrderID)).IfSome(
				order =>
					// Find command to reference *this* version
					order.Commands.Lookup(CommandID.Create(versionData.ID)).Match(
						command =>
						{
							// The constructor already points command.Version at the new version,
							// so the next line repeats that link.
							var version = VersionFactories.Create(order, command, versionData);
							command.Version = version;
							order.Versions.Set(version);
						},
						() => { _log.LogCore($"Order {order.ID} Version {versionData.ID} - command not found"); }
					)
			);
		}

		/// <summary>
		/// If no command matches, ValueUnsafe passes null and the version is created without a
		/// command, which VersionList then never counts as failed.
		/// </summary>
		private static Version Create(NewOrderVersionMsg msg, Order order)
		{
			// Find command to reference *this* version
			return VersionFactories.Create(order, order.Commands.Lookup(CommandID.Create(msg.ID)).ValueUnsafe(), msg);
		}
	}
}
