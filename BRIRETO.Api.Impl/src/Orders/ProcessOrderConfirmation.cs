/*
 * Applies a confirmation for a locally created order. The order, its command, its version and its
 * placeholder state are looked up by the local ID and re-keyed under the IDs the message supplies.
 * Each step runs only when the lookup before it succeeds; a miss is logged and ends the chain.
 * Once the state is re-keyed, the contract and the parent and OCO links are updated and a
 * confirmed event is raised. If the order's first command is a cancel or a modify, it is then sent
 * on through _sendMsg or _sendModifyRequest.
 */
namespace BRIRETO.Api.Impl.Orders
{
    using System;
    using System.Linq;
    using Api.Contracts;
    using Api.Orders;
    using Contracts;
    using Contracts.Compounds;
    using Events;
    using LanguageExt;
    using LanguageExt.UnsafeValueAccess;
    using static LanguageExt.Prelude;
    using Logging;
    using Messages;
    using Msgs.Order.Admin.Sent;
    using Msgs.Order.Received.Orders;
    using Msgs.Order.Sent.Orders;
    using Utils;

    internal class ProcessOrderConfirmation : IProcessOrderConfirmation
    {
        private readonly IOrders _orders;
        private readonly ISendMsg _sendMsg;
        private readonly ISendModifyRequest _sendModifyRequest;
        private readonly IRaiseOrderConfirmedEvent _raiseOrderConfirmedEvent;
        private readonly IUpdateOrderLinks _updateOrderLinks;
        private readonly IContracts _contracts;
        private readonly IApiLog _log;

        public ProcessOrderConfirmation(IOrders orders, ISendMsg sendMsg, ISendModifyRequest sendModifyRequest, IRaiseOrderConfirmedEvent raiseOrderConfirmedEvent, IUpdateOrderLinks updateOrderLinks, IContracts contracts, IApiLog log)
        {
            _orders = orders;
            _sendMsg = sendMsg;
            _sendModifyRequest = sendModifyRequest;
            _raiseOrderConfirmedEvent = raiseOrderConfirmedEvent;
            _updateOrderLinks = updateOrderLinks;
            _contracts = contracts;
            _log = log;
        }

        public void Process(OrderConfirmedMsg msg)
        {
            // The order is still stored under msg.ReplaceLocalID, and UpdateID moves it to
            // msg.OrderID first, so any later lookup by the confirmed ID finds it.
            _orders.Get(OrderID.Create(msg.ReplaceLocalID)).Match(
                order =>
                {
                    _orders.UpdateID(order, order.ID, OrderID.Create(msg.OrderID));
                    order.Timestamp = msg.Timestamp;
                    order.Commands.Lookup(Api.Orders.Commands.CommandID.Create(msg.ReplaceLocalID)).Match(
                        cmd =>
                        {
                            // Commands are keyed by ID, so the command is removed, given the
                            // confirmed ID and added back. Changing the ID in place would leave it
                            // filed under the old local key.
                            order.Commands.Remove(cmd.ID);
                            cmd.ID = Api.Orders.Commands.CommandID.Create(msg.OrderID);
                            order.Commands.Add(cmd);
                            cmd.Timestamp = msg.Timestamp;
                            cmd.ResultTimestamp = msg.Timestamp;

                            // The version was also stored under the local ID and is re-keyed the
                            // same way, by removing it and adding it back.
                            order.Versions.Lookup(Api.Orders.Versions.VersionID.Create(msg.ReplaceLocalID)).Match(
                                version =>
                                {
                                    order.Versions.Remove(Api.Orders.Versions.VersionID.Create(msg.ReplaceLocalID));
                                    version.ID = Api.Orders.Versions.VersionID.Create(msg.OrderID);
                                    order.Versions.Add(version);

                                    // When the message carries no state ID, nothing below runs:
                                    // the IDs have already been switched, but no links are updated
                                    // and no event is raised.
                                    msg.StateID.Optional().IfSome(stateID =>
                                    {
                                        // The state to replace is the one still holding the
                                        // undefined placeholder ID. If there is no such state, the
                                        // confirmation is only logged.
                                        order.States.Lookup(States.State.UndefinedID).Match(
                                        state =>
                                        {
                                            order.States.Remove(state.ID);
                                            state.ID = Api.Orders.States.OrderStateID.Create(stateID);
                                            order.States.Add(state);
                                            state.Timestamp = msg.Timestamp;

                                        // A custom compound contract ID replaces the order's
                                        // contract with the contract found under that ID.
                                        msg.CustomCompoundContractID.Optional().IfSome(id =>
                                            {
                                                ProcessCustomCompound(id, order);
                                            });

                                            msg.ParentOrderID.Optional().IfSome(parentOrderID =>
                                            {
                                                _updateOrderLinks.UpdateParent(order, parentOrderID);
                                            });

                                            msg.OcoFirstOrderID.Optional().IfSome(firstOrderID =>
                                            {
                                                _updateOrderLinks.UpdateOco(order, firstOrderID);
                                            });

                                        // The event gets the client view of the order, whose ID is
                                        // now the confirmed one, together with the old local ID.
                                        _raiseOrderConfirmedEvent.Raise(order.ToClient(), OrderID.Create(msg.ReplaceLocalID));

                                            if (order.Commands.Any())
                                            {
                                                // Only the first command the collection yields is
                                                // checked. A cancel goes out as a cancel message. A
                                                // modify is resent with its version. Both are sent
                                                // with no sender location and no tag.
                                                var cachedCmd = order.Commands.Values.First();

                                                if (cachedCmd.Type == Values.Orders.CommandType.Cancel)
                                                    _sendMsg.Send(cachedCmd.ToCancelOrderMsg(None, None));
                                                if (cachedCmd.Type == Values.Orders.CommandType.Modify)
                                                    _sendModifyRequest.Send(order.ID, cachedCmd, cachedCmd.Version.ValueUnsafe(), None, None);
                                            };
                                        },
                                        () => { LogCore($"Order {msg.OrderID} State {stateID} not found"); });
                                    });
                                },
                                () => { LogCore($"Order {msg.OrderID} Version {msg.ReplaceLocalID} not found"); });
                        },
                        () => { LogCore($"Order {msg.OrderID} Command {msg.ReplaceLocalID} not found"); });
                },
                () => { LogCore($"Order {msg.ReplaceLocalID} for confirmation {msg.OrderID} not found"); });
        }

        /// <summary>
        /// Measures the time from the local order's timestamp to DateTime.UtcNow and logs it when
        /// it is over 3 ms. For example, a timestamp 10 ms old is logged and one 2 ms old is not.
        /// </summary>
        private void LogDelay(OrderConfirmedMsg msg)
        {
            _orders.Get(OrderID.Create(msg.ReplaceLocalID)).IfSome(localOrder =>
                {
                    var delayInMs = (DateTime.UtcNow - localOrder.Timestamp).TotalMilliseconds;
                    if (delayInMs > 3.0)
                        LogCore($"Order #{msg.ReplaceLocalID}/{msg.OrderID} delay: {delayInMs}");
                }
            );
        }

        /// <summary>
        /// Takes the contract from _contracts and clears CustomCompound, so the order then refers
        /// to that contract alone. An unknown contract ID leaves the order unchanged and is logged.
        /// </summary>
        private void ProcessCustomCompound(int customCompoundContractID, Order order)
        {
            _contracts.Get(ContractID.Create(customCompoundContractID)).Match(
                contract =>
                {
                    order.Contract = contract;
                    order.CustomCompound = None;
                },

                () => { LogCore($"Order {order.ID} CustomCompound Contract {customCompoundContractID} not found"); });
        }

        private void LogCore(string item, params object[] pars)
        {
            _log.LogCore(item, pars);
        }
    }
}
