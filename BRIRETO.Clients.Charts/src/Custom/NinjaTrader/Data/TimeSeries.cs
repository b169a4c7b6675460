/*
 * Exposes a Bars reference and a count, both assignable only inside the class.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
	public class TimeSeries
	{
		public Bars Bars
		{
			get;
			private set;
		}

		public int Count
		{
			get;
			private set;
		}
	}
}
