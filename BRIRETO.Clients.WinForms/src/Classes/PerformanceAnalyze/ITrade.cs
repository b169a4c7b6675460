/*
 * Reads a trade's closed state, its close time, its PnL and its adjusted PnL.
 */
using System;

namespace BRIRETO.Clients.WinForms.Classes.PerformanceAnalyze
{
	public interface ITrade
	{
		bool Closed { get; }

		DateTime CloseTimestamp { get; }

		double PnL { get; }

		double AdjustedPnL { get; }
	}
}
