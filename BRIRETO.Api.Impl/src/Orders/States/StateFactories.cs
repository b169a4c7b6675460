/*
 * Builds State objects in one of two ways. Locally, it uses UndefinedID, empty comments and the
 * current UTC time. From an OrderStateMsg, it takes the message's ID, new state and timestamp, and
 * turns null comments into an empty string.
 */
using System;
using BRIRETO.Api.Msgs.Order.Received.Orders;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.States;
using BRIRETO.Api.Values.Orders;


namespace BRIRETO.Api.Impl.Orders.States
{
    internal static class StateFactories
    {
        public static State Create(OrderState newOrderState, Order order)
        {
            return new State(
                State.UndefinedID,
                order,
                newOrderState,
                string.Empty,
                DateTime.UtcNow);
        }

        public static State Create(OrderStateMsg msg, Order order)
        {
            return new State(
                OrderStateID.Create(msg.ID),
                order,
                msg.NewState,
                msg.Comments ?? string.Empty,
                msg.Timestamp);
        }
    }
}
