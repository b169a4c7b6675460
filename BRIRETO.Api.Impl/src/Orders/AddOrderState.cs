/*
 * Records new states on orders in the order store and raises a state-changed event for live
 * updates. A state message is matched to its order by ID, and a missing order is only logged. A
 * message whose state ID is already in the order's state list is dropped, so a repeated message
 * adds nothing. AddInit treats the previous state as Init and never raises the event. Ordinary
 * adds raise it only once the order has a current version.
 */
using System.Linq;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Orders.States;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.States;
using BRIRETO.Api.Values.Orders;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Orders
{
    internal class AddOrderState : IAddOrderState
    {
        private readonly IOrders _orders;
        private readonly IRaiseOrderStateChangedEvent _raiseOrderStateChangedEvent;
        private readonly IApiLog _log;

        #region Constructors

        public AddOrderState(IOrders orders, IRaiseOrderStateChangedEvent raiseOrderStateChangedEvent, IApiLog log)
        {
            _orders = orders;
            _raiseOrderStateChangedEvent = raiseOrderStateChangedEvent;
            _log = log;
        }

        #endregion

        #region IAddOrderState Members

        public void Add(OrderStateMsg stateMsg)
        {
            Add(stateMsg, false);
        }

        public void AddInit(OrderStateMsg stateMsg)
        {
            Add(stateMsg, true);
        }

        /// <summary>
        /// Shared path for Add and AddInit; isInit is passed on unchanged to the state-adding
        /// overload.
        /// </summary>
        private void Add(OrderStateMsg stateMsg, bool isInit)
        {
            _orders.Get(OrderID.Create(stateMsg.OrderID)).Match(
                order => { Add(stateMsg, isInit, order); },
                () =>
                {
                    _log.LogCore($"Order {stateMsg.OrderID} for state {stateMsg.ID} not found");
                });
        }

        /// <summary>
        /// Takes a prebuilt State, is always non-init, and skips the duplicate state-ID check that
        /// the message-based path performs.
        /// </summary>
        public void Add(Order order, State newOrderState)
        {
            Add(order, newOrderState, false);
        }

        #endregion

        #region Private Methods

        private void Add(OrderStateMsg stateMsg, bool isInit, Order order)
        {
            // The message passes only when no state with the same ID exists yet, so a resent state
            // message creates no second state and no second event.
            var msgOption = Optional(stateMsg)
                .Where(msg => order.States.Lookup(OrderStateID.Create(msg.ID)).IsNone);
            msgOption.IfSome(msg => { Add(order, StateFactories.Create(msg, order), isInit); });
        }

        private void Add(Order order, State newOrderState, bool isInit)
        {
            // Read before the new state is added, because the event must carry the state that
            // preceded this one.
            var previousOrderState = isInit ? OrderState.Init : order.CurrentState;
            order.States.Add(newOrderState);
            // Initial loads and orders with no current version change state without raising the
            // event.
            if (!isInit && order.Versions.Current.IsSome)
            {
                _raiseOrderStateChangedEvent.Raise(order.ToClient(), previousOrderState);
            }
        }

        #endregion
    }
}
