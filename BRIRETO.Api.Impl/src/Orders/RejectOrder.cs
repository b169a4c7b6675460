/*
 * Defines an exception for a sender location that is not allowed, and sends reject requests for
 * stored orders.
 */
namespace BRIRETO.Api.Impl.Orders
{
    using System.Collections.Generic;
    using Api.Orders;
    using Exceptions;
    using Logging;
    using Messages;
    using Msgs.Order.Admin.Sent;
    using Utils;

    /// <summary>
    /// The constructor is internal, so only this assembly can create the exception, and it always
    /// carries the same message.
    /// </summary>
    public sealed class ProhibitedSenderLocationException : GFException
    {
        internal ProhibitedSenderLocationException()
            : base("Not allowed to set location")
        {
        }
    }

    internal class RejectOrder : IRejectOrder
    {
        private readonly IOrders _orders;
        private readonly ISendMsg _sendMsg;
        private readonly IApiLog _log;

        public RejectOrder(IOrders orders, ISendMsg sendMsg, IApiLog log)
        {
            _orders = orders;
            _sendMsg = sendMsg;
            _log = log;
        }

        /// <summary>
        /// Logs the request and sends a RejectOrderMsg whose comments pass through Truncate(64). An
        /// order ID that is not in the store throws KeyNotFoundException, so the caller has to
        /// handle that case.
        /// </summary>
        public void Reject(OrderID orderID, string comments)
        {
            _orders.Get(orderID).Match(
                order =>
                {
                    _log.LogApp($"Broker: Reject order request: {order}");

                    _sendMsg.Send(new RejectOrderMsg
                    {
                        OrderID = orderID.Value,
                        Comments = comments.Truncate(64)
                    });
                },
                () => { throw new KeyNotFoundException($"No order with ID {orderID}"); });
        }
    }
}
