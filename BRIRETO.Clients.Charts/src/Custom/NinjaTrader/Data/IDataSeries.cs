/*
 * Series of doubles indexed by bars ago, with a count; IsValidPlot takes a bar index rather than
 * bars ago.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

public interface IDataSeries
{
	int Count { get; }

	double this[int barsAgo] { get; }

	bool IsValidPlot(int barIdx);
}
