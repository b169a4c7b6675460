/*
 * Time-in-force codes 0–4; Day is 0 and so is the default.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum TimeInForce
{
	Day = 0,

	Gtc,

	Ioc,

	Opg,

	Gtd
}
