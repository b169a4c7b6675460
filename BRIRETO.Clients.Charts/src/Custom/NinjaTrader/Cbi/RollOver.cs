/*
 * Cloneable record of a rollover's contract month, date and Offset.
 */
using System;
using System.ComponentModel;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	[TypeConverter]
	public partial class RollOver : ICloneable
	{
		public DateTime ContractMonth { get; set; }

		public DateTime Date { get; set; }

		public double Offset { get; set; }
	}
}
