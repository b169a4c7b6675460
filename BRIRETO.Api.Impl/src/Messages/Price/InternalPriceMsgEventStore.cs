/*
 * Acts as both sender and event source: Dispatch raises InternalPriceMsg synchronously to current
 * subscribers, and does nothing when there are none.
 */
using System;
using BRIRETO.Api.Msgs.Price;

namespace BRIRETO.Api.Impl.Messages.Price
{
    internal class InternalPriceMsgEventStore : ISendInternalPriceMsg, IInternalPriceMsgEvent
    {
        public event Action<IPriceResponseMsg> InternalPriceMsg;

        public void Dispatch(IPriceResponseMsg response)
        {
            InternalPriceMsg?.Invoke(response);
        }
    }
}
