/*
 * Holds one fill row of the allocation dialog: its contract, side, quantity, price and allocated
 * lots. ToBeAllocated is the remainder, so Qty 10 with 4 allocated gives 6.
 */
using System;

using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
	public class Fill : IComparable<Fill>
	{
		public IContract Contract { get; set; }
		public bool IsBuySide { get; set; }
		public virtual int Qty { get; set; }
		public double Price { get; set; }
		public virtual int Allocated { get; set; }
		public virtual int ToBeAllocated { get { return Qty - Allocated; } }

		public int CompareTo(Fill other)
		{
			// The -1 flips the default order so fills without a contract sort first, then by
			// contract, then by price.
			var result = (Contract == null).CompareTo((other.Contract == null)) * -1;
			if (result != 0) return result;

			if (Contract != null)
			{
				result = Contract.CompareTo(other.Contract);
				if (result != 0) return result;
			}

			return Price.CompareTo(other.Price);
		}

		internal virtual ContractPrice GetContractPrice()
		{
			return new ContractPrice { Contract = Contract, Price = Price};
		}
	}
}
