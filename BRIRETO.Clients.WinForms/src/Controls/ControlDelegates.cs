/*
 * Declares the callback shapes that controls use to ask for the current contract or quantity, to
 * format an item as text, to fill in an order and to report a change from an old value to a new
 * one.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Orders;

namespace BRIRETO.Clients.WinForms.Controls
{
	public delegate IContract ContractContextCallback();
	public delegate int QuantityContextCallback();
	public delegate string Formater<T>(T item);
	public delegate void PopulateOrderEventHandler(IContract contract, OrderSide side, int qty);
	public delegate void ValueChangedEvent(double oldValue, double newValue);
}
