/*
 * Data holder for a position: its account and instrument, quantity, average price, market
 * position, currency and closing time.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	public partial class Position : IDisposable, IPosition
	{
		public Account Account { get; set; }

		public Currency Currency { get; set; }

		public DateTime TimeToClose { get; set; }

		public double AvgPrice { get; set; }

		public Instrument Instrument { get; set; }

		public int Quantity { get; set; }

		public MarketPosition MarketPosition { get; set; }
	}
}
