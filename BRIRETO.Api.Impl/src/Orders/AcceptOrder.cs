/*
 * Turns an accept request for an order ID into an outgoing message. The order is looked up in the
 * order store, logged, and an AcceptOrderMsg carrying the raw ID value is sent. An unknown ID
 * throws KeyNotFoundException and nothing is sent.
 */
using System.Collections.Generic;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Order.Admin.Sent;
using BRIRETO.Api.Orders;

namespace BRIRETO.Api.Impl.Orders
{
	internal class AcceptOrder : IAcceptOrder
	{
		#region Construct

		public AcceptOrder(IOrders orders,
			ISendMsg sendMsg, IApiLog log)
		{
			_orders = orders;
			_sendMsg = sendMsg;
			_log = log;
		}

		#endregion

		#region IAcceptOrder

		public void Accept(OrderID orderID)
		{
			_orders.Get(orderID).Match(
				order =>
				{
					_log.LogApp($"Broker: Accept order request: {order}");
					_sendMsg.Send(new AcceptOrderMsg {OrderID = orderID.Value});
				},
				() => { throw new KeyNotFoundException($"No order with ID {orderID}"); });
		}

		#endregion

		private readonly IOrders _orders;
		private readonly ISendMsg _sendMsg;
		private readonly IApiLog _log;
	}
}
