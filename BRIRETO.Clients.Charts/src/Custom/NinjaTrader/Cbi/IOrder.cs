/*
 * Read-only view of an order's prices, quantities, state, timing and errors. ErrorCode here
 * resolves to the Cbi enum, not to the script compiler's enum of the same name.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

/// <summary>
/// This interface exposes some of the members of Order.
/// </summary>
public interface IOrder
{
	double AvgFillPrice { get; }
	ErrorCode Error { get; }
	int Filled { get; }
	string FromEntrySignal { get; }
	Instrument Instrument { get; }
	double LimitPrice { get; }
	bool LiveUntilCancelled { get; }
	string Name { get; }
	string NativeError { get; }
	OrderAction OrderAction { get; }
	string OrderId { get; }
	string Oco { get; }
	OrderType OrderType { get; }
	bool OverFill { get; }
	int Quantity { get; }
	OrderState OrderState { get; }
	double StopPrice { get; }
	DateTime Time { get; }
	TimeInForce TimeInForce { get; }
	String Token { get; }

	/// <summary>
	/// Every object already has ToString, so this line adds no requirement.
	/// </summary>
	String ToString();
}
