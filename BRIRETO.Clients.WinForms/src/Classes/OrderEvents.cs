/*
 * Declares the delegate shapes that order UI code uses to cancel, create, modify and send orders
 * and to exit positions. SendOrderEvent returns the resulting IOrder and ExitPositionsEvent
 * returns a bool; the other delegates return nothing.
 */
using System.Collections.Generic;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;

namespace BRIRETO.Clients.WinForms.Classes
{
	public delegate void CancelOrderEvent(IOrder order);
	public delegate void CreateOrderEvent(OrderDraft preparedDraft);
	public delegate bool ExitPositionsEvent(List<IPositionWrapper> positions);
	public delegate void ModifyOrderEvent(IOrder order);
	public delegate void OrderSendingEvent(UIOrderDraft order, OrderProcessingEventArg e);
	/// <summary>
	/// Because T is marked in, a handler written for a base type can be used where a handler for a
	/// derived type is expected.
	/// </summary>
	public delegate void SelectedEvent<in T>(T value);
	public delegate IOrder SendOrderEvent(UIOrderDraft preparedDraft);
}
