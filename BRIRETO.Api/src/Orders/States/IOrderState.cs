using BRIRETO.Api.Values.Orders;
using System;

namespace BRIRETO.Api.Orders.States
{
    public interface IOrderState : IComparable
    {
        /// <summary>
        /// Gets the unique id of the current state.
        /// </summary>
        OrderStateID ID { get; }

        /// <summary>
        /// Gets the order state.
        /// </summary>
        OrderState OrderState { get; }

        /// <summary>
        /// Gets the timestamp of the current state.
        /// </summary>
        DateTime Timestamp { get; }

        /// <summary>
        /// Gets comments for this order state.
        /// Note: no standards for these comments.
        /// Might differ per clearing house / exchange.
        /// </summary>
        string Comments { get; }
    }
}
