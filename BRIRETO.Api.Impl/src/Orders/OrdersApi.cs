/*
 * Exposes order features through one facade. Send, modify and cancel calls go to injected
 * handlers, lookups read the order store, and results are turned into client views with ToClient.
 * The four events hold no handlers themselves: subscribing or unsubscribing is forwarded to the
 * matching injected event object, which raises the event.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Orders
{
	internal class OrdersApi : IOrdersApi
	{
		public IOrderDraftsApi Drafts { get; }
		/// <summary>
		/// Because the accessors forward, a handler added here is stored on the injected event
		/// object and stays there for as long as that object keeps it.
		/// </summary>
		public event GFApiEventHandler<CommandUpdatedEventArgs> CommandUpdated
		{
			add { _commandUpdatedEvent.CommandUpdated += value; }
			remove { _commandUpdatedEvent.CommandUpdated -= value; }
		}

		public event GFApiEventHandler<OrderConfirmedEventArgs> OrderConfirmed
		{
			add { _orderConfirmedEvent.OrderConfirmed += value; }
			remove { _orderConfirmedEvent.OrderConfirmed -= value; }
		}

		public event GFApiEventHandler<OrderFilledEventArgs> OrderFilled
		{
			add { _orderFilledEvent.OrderFilled += value; }
			remove { _orderFilledEvent.OrderFilled -= value; }
		}

		public event GFApiEventHandler<OrderStateChangedEventArgs> OrderStateChanged
		{
			add { _orderStateChangedEvent.OrderStateChanged += value; }
			remove { _orderStateChangedEvent.OrderStateChanged -= value; }
		}

		public OrdersApi( IOrders orders, 
		                  ICommandUpdatedEvent commandUpdatedEvent,
		                  IOrderConfirmedEvent orderConfirmedEvent, 
		                  IOrderFilledEvent orderFilledEvent,
		                  IOrderStateChangedEvent orderStateChangedEvent,
		                  ISendOrder sendOrder, 
		                  IModifyOrder modifyOrder, 
		                  ICancelOrder cancelOrder, 
		                  IOrderDraftsApi orderDraftsApi )
		{
			_orders = orders;
			_commandUpdatedEvent = commandUpdatedEvent;
			_orderConfirmedEvent = orderConfirmedEvent;
			_orderFilledEvent = orderFilledEvent;
			_orderStateChangedEvent = orderStateChangedEvent;
			_sendOrder = sendOrder;
			_modifyOrder = modifyOrder;
			_cancelOrder = cancelOrder;
			Drafts = orderDraftsApi;
		}

		public IOrder ModifyOrder( ModifyOrderDraft draft )
		{
			return _modifyOrder.Modify( draft );
		}

		public IOrder SendOrder( OrderDraft orderDraft )
		{
			// The send handler returns an internal Order, which is converted here. ModifyOrder
			// instead returns the modify handler's result unchanged.
			return _sendOrder.Send( orderDraft ).ToClient();
		}

		public IReadOnlyList<IOrder> SendOSOOrders( OrderDraft main, OrderDraft other, OrderDraft oco, 
		                                            OSOGroupingMethod groupingMethod )
		{
			// A null oco draft is passed on as None.
			return _sendOrder.SendOso(main, other, Optional( oco ), groupingMethod ).Select( o => o.ToClient() ).ToList();
		}

		public IReadOnlyList<IOrder> SendOCOOrders( OrderDraft leg1, OrderDraft leg2 )
		{
			return _sendOrder.SendOco( leg1, leg2 ).Select( o => o.ToClient() ).ToList();
		}

		public void CancelOrder( OrderID orderID, Location location = null, Tag50 tag50 = null )
		{
			// Null location or tag50 arguments, including the defaults, are passed on as None.
			_cancelOrder.Cancel( orderID, Optional( location ), Optional( tag50 ) );
		}

		public IReadOnlyList<IOrder> Get()
		{
			// Each call builds a new list from a snapshot of the store, so later changes to the
			// store do not alter it.
			return _orders.Get().Select( o => o.ToClient() ).ToList();
		}

		public IOrder Get( OrderID orderID )
		{
			var order = _orders.Get( orderID );
			// Returns null when no order has this ID, because ValueUnsafe on None yields the
			// default value.
			return order.Map( o => o.ToClient() ).ValueUnsafe();
		}
		
		public IReadOnlyList<IOrder> Get( AccountID accountID )
		{
			// Map here is the LanguageExt sequence map, which does the same as Select in the other
			// lookups.
			return _orders.Get( accountID ).Map( o => o.ToClient() ).ToList();
		}

		private readonly IOrders _orders;
		private readonly ICommandUpdatedEvent _commandUpdatedEvent;
		private readonly IOrderConfirmedEvent _orderConfirmedEvent;
		private readonly IOrderFilledEvent _orderFilledEvent;
		private readonly IOrderStateChangedEvent _orderStateChangedEvent;
		private readonly ISendOrder _sendOrder;
		private readonly IModifyOrder _modifyOrder;
		private readonly ICancelOrder _cancelOrder;
	}
}
