/*
 * Names instrument kinds, with Unknown pinned at 99 after the implicit 0–4.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum InstrumentType
{
	Future,

	Stock,

	Index,

	Option,

	Currency,

	Unknown = 99
}
