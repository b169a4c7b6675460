using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	/// <summary>
	/// Represents a commission item in the commission item collection
	/// </summary>
	public class CommissionItem : ICloneable
	{
		#region Properties
		/// <summary>
		/// Rate of comission per trade - currently assumes symmetric buy/sell comission
		/// </summary>
		public double Commission { get; set; }
		
		/// <summary>
		/// Number of units this comission rate applies to
		/// </summary>
		public int Units { get; set; }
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
