/*
 * Cloneable record of a stock split's date and factor.
 */
using System;
using System.ComponentModel;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	public class Split : ICloneable
	{
		public Split(DateTime date, double factor)
		{
			Date = date;
			Factor = factor;
		}

		[Category("Misc")]
		[Description("Gets or sets the date of the stock split.")]
		public DateTime Date { get; set; }

		/// <summary>
		/// RefreshProperties.All makes a property grid reread every property after Factor changes.
		/// </summary>
		[RefreshProperties(RefreshProperties.All)]
		[Description("Gets or sets the split factor.")]
		[Category("Misc")]
		public double Factor { get; set; }

		/// <summary>
		/// MemberwiseClone copies both value-type backing fields, so the clone is independent.
		/// </summary>
		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
