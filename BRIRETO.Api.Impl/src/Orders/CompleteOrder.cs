/*
 * Sends a broker completion message for an existing order. Comments are cut to 64 characters, and
 * an unknown order ID throws KeyNotFoundException before anything is sent.
 */
using System.Collections.Generic;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Order.Admin.Sent;
using BRIRETO.Api.Orders;

namespace BRIRETO.Api.Impl.Orders
{
    internal class CompleteOrder : ICompleteOrder
    {
        private const int COMMENTS_MAX_LENGTH = 64;
        private readonly IOrders _orders;
        private readonly ISendMsg _sendMsg;
        private readonly IApiLog _log;

        #region Constructors

        public CompleteOrder(IOrders orders, ISendMsg sendMsg, IApiLog log)
        {
            _orders = orders;
            _sendMsg = sendMsg;
            _log = log;
        }

        #endregion

        #region ICompleteOrder Members

        public void Complete(OrderID orderID, string comments)
        {
            // The looked-up order is used only for the log line, and the message carries the
            // caller's ID.
            _orders.Get(orderID).Match(
                order =>
                {
                    _log.LogApp($"Broker: Complete order request: {order}");
                    _sendMsg.Send(new CompleteOrderMsg
                    {
                        OrderID = orderID.Value,
                        Comments = comments.Truncate(COMMENTS_MAX_LENGTH)
                    });
                },
                () => { throw new KeyNotFoundException($"No order with ID {orderID}"); });
        }

        #endregion
    }
}
