/*
 * Read-only view of one bar: open, high, low, close, volume, time and a session-start flag.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

/// <summary>
/// This interface exposes some of the members of Bar.
/// </summary>
public interface IBar
{
	double Close { get; }
	bool FirstBarOfSession { get; }
	double High { get; }
	double Low { get; }
	double Open { get; }
	DateTime Time { get; }
	long Volume { get; }
}
