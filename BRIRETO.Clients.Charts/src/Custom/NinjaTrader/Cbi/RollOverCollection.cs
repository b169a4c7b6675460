/*
 * Typed collection of rollovers whose add, copy and remove calls pass straight through to the
 * inherited List.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	public class RollOverCollection : NTCollectionBaseT<RollOver>
	{
		public RollOverCollection()
		{
		}

		public void Add(RollOver value)
		{
			List.Add(value);
		}

		public void CopyTo(RollOver[] array, int index)
		{
			List.CopyTo(array, index);
		}

		public void Remove(RollOver value)
		{
			List.Remove(value);
		}
	}
}
