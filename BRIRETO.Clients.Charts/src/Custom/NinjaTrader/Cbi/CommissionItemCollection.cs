using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	/// <summary>
	/// Represents a collection of commission items
	/// </summary>
	public class CommissionItemCollection : NTCollectionBaseT<CommissionItem>
	{
		#region Methods

		/// <summary>
		/// Adds an instance of type Fill into the collection.
		/// </summary>
		/// <param name="value">A new CommissionItem</param>
		public void Add(CommissionItem value)
		{
			this.List.Add(value);
		}

		/// <summary>
		/// Copies the elements of the System.Collections.ICollection to an System.Array
		/// starting at a particular System.Array index.
		/// </summary>
		/// <param name="array">The one-dimensional System.Array that is the destination of the elements</param>
		/// <param name="index">The zero-based index in array at which copying begins</param>
		public void CopyTo(CommissionItem[] array, int index)
		{
			this.List.CopyTo(array, index);
		}
		#endregion
	}
}
