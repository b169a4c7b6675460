/*
 * Source choices for prior-day high, low and close values, numbered 0–2.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data;

/// <summary>
/// This enumeration is used by the PriorDayOHLC calculation.
/// </summary>
public enum HLCCalculationMode
{
	CalcFromIntradayData,
	DailyBars,
	UserDefinedValues
}
