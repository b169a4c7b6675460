/*
 * Read-only view of a position: instrument, side, quantity and average price; the ToString line
 * adds no requirement.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

/// <summary>
/// This interface exposes some of the members of Position.
/// </summary>
public interface IPosition
{
	double AvgPrice { get; }
	Instrument Instrument { get; }
	MarketPosition MarketPosition { get; }
	int Quantity { get; }

	String ToString();
}
