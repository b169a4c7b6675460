using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	/// <summary>
	/// Represents a dividend paid out for an instrument.
	/// </summary>
	public class Dividend : ICloneable
	{
		#region Properties
		/// <summary>
		/// Amount of the dollar dividend
		/// </summary>
		public double Amount { get; set; }

		/// <summary>
		/// Date ex-dividend is scheduled
		/// </summary>
		public DateTime Date { get; set; }
		#endregion

		#region Methods
		/// <summary>
		/// Clone method
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			return this.MemberwiseClone();
		}
		#endregion
	}
}
