/*
 * How a deviation is measured: as a percent (0) or in fixed points (1).
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

public enum DeviationType
{
	/// <summary>
	/// Deviate by a percentage of the current value.
	/// </summary>
	Percent = 0,

	/// <summary>
	/// Deviate by a constant number of points.
	/// </summary>
	Points
}
