/*
 * Order types 0–3, with Unknown pinned at 99.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum OrderType
{
	Market,

	Limit,

	Stop,

	StopLimit,

	Unknown = 99
}
