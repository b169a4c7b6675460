/*
 * Trading modes start at 1, so a zero-valued field matches no member.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi;

public enum Mode
{
	Demo = 1,

	Live = 2,

	Test = 3,

	Simulation = 4
}
