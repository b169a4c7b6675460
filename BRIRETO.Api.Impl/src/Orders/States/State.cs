/*
 * Represents one state of an order; equality, hashing and ordering all use its ID.
 */
using System;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.States;
using BRIRETO.Api.Values.Orders;


namespace BRIRETO.Api.Impl.Orders.States
{
    internal class State : OrderChild<OrderStateID>, IOrderState
    {
        /// <summary>
        /// ID 0 marks a state built locally by StateFactories. Two such states in one
        /// OrderStateList would clash, since Dictionary.Add throws on a duplicate key.
        /// </summary>
        internal static readonly OrderStateID UndefinedID = OrderStateID.Create(0);
        public OrderState OrderState { get; }
        public DateTime Timestamp { get; internal set; }
        public string Comments { get; }

        internal State(OrderStateID id, Order order, OrderState newOrderState, string comments, DateTime timestamp)
            : base(id, order)
        {
            OrderState = newOrderState;
            Timestamp = timestamp;
            Comments = comments;
        }

        public int CompareTo(object obj) => ID.CompareTo((obj as State)?.ID);

        public override bool Equals(object obj) => (obj as IOrderState)?.ID == ID;

        public override int GetHashCode() => ID.GetHashCode();

        /// <summary>
        /// Comments are appended after a space only when not empty.
        /// </summary>
        public override string ToString() => OrderState + (Comments.IsEmpty() ? "" : " " + Comments);
    }
}
