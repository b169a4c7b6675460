/*
 * Order sides numbered 0–3, from Buy to SellShort.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum OrderAction
{
	Buy,
	BuyToCover,
	Sell,
	SellShort
}
