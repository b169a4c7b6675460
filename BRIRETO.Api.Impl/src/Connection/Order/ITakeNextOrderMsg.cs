/*
 * Returns a batch of order response messages as one IReadOnlyList from TakeAll.
 */
using BRIRETO.Api.Msgs.Order;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Connection.Order
{
    internal interface ITakeNextOrderMsg
    {
        IReadOnlyList<IOrderResponseMsg> TakeAll();
    }
}
