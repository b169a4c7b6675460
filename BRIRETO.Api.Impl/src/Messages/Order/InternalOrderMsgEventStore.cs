/*
 * Relays each dispatched order response to InternalOrderMsg subscribers synchronously on the
 * caller's thread; with no subscribers the message is dropped.
 */
using System;
using BRIRETO.Api.Msgs.Order;

namespace BRIRETO.Api.Impl.Messages.Order
{
    /// <summary>
    /// Publish order messages via an event
    /// </summary>
    internal class InternalOrderMsgEventStore : ISendInternalOrderMsg, IInternalOrderMsgEvent
    {
        public event Action<IOrderResponseMsg> InternalOrderMsg;

        public void Dispatch(IOrderResponseMsg response)
        {
            InternalOrderMsg?.Invoke(response);
        }
    }
}
