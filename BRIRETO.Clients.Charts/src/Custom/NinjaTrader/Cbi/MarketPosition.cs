/*
 * Position sides; Long is 0 and therefore the default, not Flat.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum MarketPosition
{
	Long,
	Short,
	Flat
}
