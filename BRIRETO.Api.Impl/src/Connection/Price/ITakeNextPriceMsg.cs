/*
 * Returns a batch of price response messages as one IReadOnlyList from TakeAll.
 */
using BRIRETO.Api.Msgs.Price;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Connection.Price
{
    internal interface ITakeNextPriceMsg
    {
        IReadOnlyList<IPriceResponseMsg> TakeAll();
    }
}
