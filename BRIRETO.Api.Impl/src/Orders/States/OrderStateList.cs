/*
 * Holds order states keyed by ID. Current is the last of the dictionary's Values, and Add keys a
 * state by its own ID.
 */
using System.Collections.Generic;
using BRIRETO.Api.Orders.States;
using LanguageExt;


namespace BRIRETO.Api.Impl.Orders.States
{
    internal class OrderStateList : Dictionary<OrderStateID, State>
    {
        public Option<State> Current
        {
            get { return Values.OptionLast(); }
        }

        internal void Add(State orderState)
        {
            Add(orderState.ID, orderState);
        }
    }
}
