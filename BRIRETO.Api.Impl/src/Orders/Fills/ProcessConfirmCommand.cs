/*
 * Applies a command confirmation to a known order. The command stored under its local ID is
 * re-keyed to the confirmed command ID and given the message timestamp. A linked version is
 * re-keyed the same way, and a command-updated event is raised with client views. A missing order
 * or command only writes a core log entry and raises no event.
 */
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Orders.Commands;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Versions;

namespace BRIRETO.Api.Impl.Orders.Fills
{
    internal class ProcessConfirmCommand : IProcessConfirmCommand
    {
        private readonly IOrders _orders;
        private readonly IRaiseCommandUpdatedEvent _raiseCommandUpdatedEvent;
        private readonly IApiLog _log;

        public ProcessConfirmCommand(IOrders orders, IRaiseCommandUpdatedEvent raiseCommandUpdatedEvent, IApiLog log)
        {
            _orders = orders;
            _raiseCommandUpdatedEvent = raiseCommandUpdatedEvent;
            _log = log;
        }

        public void Process(OrderCommandConfirmedMsg msg)
        {
            _orders
                .Get(OrderID.Create(msg.OrderID))
                .Match(
                    order => { ConfirmCommand(msg, order); },
                    () => { _log.LogCore($"Order {msg.OrderID} for Command {msg.CommandID} not found"); });
        }

        private void ConfirmCommand(OrderCommandConfirmedMsg msg, Order order)
        {
            order.Commands
                .Lookup(CommandID.Create(msg.ReplaceLocalOrderID))
                .Match(
                    command =>
                    {
                        // The command is removed under its old ID before the ID changes and added
                        // back afterwards, so the collection holds it under the new ID.
                        order.Commands.Remove(command.ID);
                        command.ID = CommandID.Create(msg.CommandID);
                        order.Commands.Add(command);
                        command.Timestamp = msg.Timestamp;
                        // The version is looked up by the same local ID as the command. It is
                        // re-keyed to the new ID only when the command has a version and such an
                        // entry exists.
                        if (command.Version != null)
                        {
                            order.Versions.Lookup(VersionID.Create(msg.ReplaceLocalOrderID))
                                .IfSome(version =>
                                    {
                                        order.Versions.Remove(version.ID);
                                        version.ID = VersionID.Create(msg.CommandID);
                                        order.Versions.Add(version);
                                    });
                        }
                        RaiseCommandUpdated(order, command);
                    },
                    () =>
                    {
                        _log.LogCore($"Order {msg.OrderID} Command {msg.CommandID} not found");
                    });
        }

        private void RaiseCommandUpdated(Order order, Command command)
        {
            _raiseCommandUpdatedEvent.Raise(order.ToClient(), command.ToClient());
        }
    }
}
