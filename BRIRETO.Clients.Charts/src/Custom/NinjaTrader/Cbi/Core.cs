
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	/// <summary>
	/// Core
	/// </summary>
	public class Core
	{
	}
}
