using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	/// <summary>
	/// Represents a collection of Dividend objects
	/// </summary>
	public class DividendCollection : NTCollectionBaseT<Dividend>
	{
		#region Methods
		/// <summary>
		/// Adds an instance of type Dividend into the collection.
		/// </summary>
		/// <param name="value">A new DailyDividend</param>
		public void Add(Dividend value)
		{
			this.List.Add(value);
		}

		/// <summary>
		/// Copies the elements of the System.Collections.ICollection to an System.Array
		/// starting at a particular System.Array index.
		/// </summary>
		/// <param name="array">The one-dimensional System.Array that is the destination of the elements</param>
		/// <param name="index">The zero-based index in array at which copying begins</param>
		public void CopyTo(Dividend[] array, int index)
		{
			this.List.CopyTo(array, index);
		}

		/// <summary>
		/// Returns the per share dollar dividend amount of the dividend at the specified datetime
		/// </summary>
		/// <returns></returns>
		public double GetDividendSum(DateTime atDate)
		{
			return 0;
		}
		#endregion
	}
}
