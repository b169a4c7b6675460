/*
 * Stands for a group of fills: its quantity, allocated and remaining lots are sums over Fills,
 * their setters are ignored, and it yields no allocation price.
 */
using System.Linq;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
	public class SummaryFill:Fill
	{
		public List<Fill> Fills = new List<Fill>();
		public override int Allocated
		{
			get
			{
				return Fills.Sum(f => f.Allocated);
			}
			set
			{ }
		}
		public override int Qty
		{
			get
			{
				return Fills.Sum(f => f.Qty);
			}
			set
			{}
		}
		public override int ToBeAllocated
		{
			get
			{
				return Fills.Sum(f => f.ToBeAllocated);
			}
		}

		internal override ContractPrice GetContractPrice()
		{
			return null;
		}
	}
}
