/*
 * Option right: Call 0, Put 1, and Unknown pinned at 99.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum Right
{
	Call = 0,

	Put,

	Unknown = 99
}
