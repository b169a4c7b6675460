/*
 * Series of times indexed by bars ago, with a count.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

public interface ITimeSeries
{
	int Count { get; }

	DateTime this[int barsAgo] { get; }
}
