/*
 * Presents an OrderStateList to clients. The states are copied into the list once at construction,
 * while Current reads the backing list's last state on every access.
 */
using System.Collections.Generic;
using BRIRETO.Api.Orders.States;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Orders.States
{
    internal class ApiOrderStateList : List<IOrderState>, IOrderStateList
    {
        private readonly OrderStateList _backing;

        public IOrderState Current
        {
            get { return _backing.Current.ValueUnsafe(); }
        }

        public ApiOrderStateList(OrderStateList backing)
            : base(backing.Values)
        {
            _backing = backing;
        }
    }
}
