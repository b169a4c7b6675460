/*
 * Turns a request to add a fill to an order into an AddFillMsg. The public Add resolves the order
 * ID through IOrders and throws KeyNotFoundException when it is absent. The private overload then
 * logs the request and sends the message.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Order.Admin.Sent;
using BRIRETO.Api.Orders;


namespace BRIRETO.Api.Impl.Orders.Fills
{
    internal class AddFill : IAddFill
    {
        private readonly IOrders _orders;
        private readonly ISendMsg _sendMsg;
        private readonly IApiLog _log;

        public AddFill(IOrders orders, ISendMsg sendMsg, IApiLog log)
        {
            _orders = orders;
            _sendMsg = sendMsg;
            _log = log;
        }

        public void Add(OrderID orderID, int quantity, double price, string comments, DateTime createTime)
        {
            _orders.Get(orderID).Match(
                order =>
                {
                    Add(order, quantity, price, comments, createTime);
                },
                () => throw new KeyNotFoundException($"No order with ID {orderID}"));
        }

        private void Add(Order order, int quantity, double price, string comments, DateTime createTime)
        {
            _log.LogApp($"Broker: Add fill request: {order}, qty:{quantity}, price:{price}, comment:{comments}");

            // createTime goes through ToUniversalTime, so a Local or Unspecified time is shifted
            // to UTC and a Utc time passes unchanged. Comments go through Truncate with 64 before
            // sending.
            _sendMsg.Send(new AddFillMsg
            {
                OrderID = order.ID.Value,
                Quantity = quantity,
                Price = price,
                Timestamp = createTime.ToUniversalTime(),
                Comments = comments.Truncate(64)
            });
        }
    }
}
