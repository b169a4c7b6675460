/*
 * Typed collection of splits that adds and copies through the inherited List.
 */
namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Cbi
{
	public class SplitCollection : NTCollectionBaseT<Split>
	{
		public SplitCollection()
		{
		}

		public void Add(Split split)
		{
			List.Add(split);
		}

		public void CopyTo(Split[] array, int index)
		{
			List.CopyTo(array, index);
		}
	}
}
