/*
 * A class with no members, state or behavior of its own.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
	public class SessionOfDay
	{
	}
}
