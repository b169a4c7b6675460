/*
 * Holds values copied once from a given collection, read back by index or tested for membership.
 */
using System.Collections;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
	/// <summary>
	/// A container for storing data values
	/// </summary>
	public class ValuesCollection : CollectionBase
	{
		internal ValuesCollection(ICollection values)
		{
			this.AddRange(values);
		}
		public object this[int index]
		{
			get{return this.List[index];}
		}
		
		/// <summary>
		/// Uses static Equals, so a null argument matches a null item and other items use their own
		/// Equals.
		/// </summary>
		public bool Contains(object value)
		{
			foreach (object item in List)
				if (Equals(item, value))
					return true;
			return false;
		}
		
		/// <summary>
		/// Adds through List, so CollectionBase insert hooks run per item; a null argument throws.
		/// </summary>
		protected void AddRange(IEnumerable values)
		{
			foreach (object value in values)
				List.Add(value);
		}
	}
}
