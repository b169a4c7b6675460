/*
 * Read-only view of a fill: price, quantity, commission, time and its order. IOrder here is the
 * Cbi order interface in this namespace.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

/// <summary>
/// This interface exposes some of the members of Execution.
/// </summary>
public interface IExecution
{
	double Commission { get; }
	string ExecutionId { get; }
	Instrument Instrument { get; }
	MarketPosition MarketPosition { get; }
	String Name { get; }
	IOrder Order { get; }
	double Price { get; }
	int Quantity { get; }
	bool RealTime { get; }
	DateTime Time { get; }
	String Token { get; }
}
