/*
 * Data priority levels, High = 0 through Low = 2, so a lower number means higher priority.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum Priority
{
	/// <summary>
	/// Use the "high" priority data for analytic calculations.
	/// </summary>
	High,

	/// <summary>
	/// Use the "medium" priority data for analytic calculations.
	/// </summary>
	Medium,

	/// <summary>
	/// Use the "low priority" data for analytic calculations.
	/// </summary>
	Low
}
