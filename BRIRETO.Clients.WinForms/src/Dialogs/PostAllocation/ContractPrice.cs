/*
 * Pairs a contract with a price so fills and instructions can be grouped, shown and picked by
 * price. Ordering goes by price, then puts a set contract before a missing one, then by contract,
 * and Equals follows that ordering.
 */
using System;

using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Dialogs.PostAllocation
{
	class ContractPrice : IComparable<ContractPrice>
	{
		public IContract Contract;
		public double Price;

		public int CompareTo(ContractPrice other)
		{
			var result = Price.CompareTo(other.Price);
			if (result != 0) return result;

			result = (Contract == null).CompareTo(other.Contract == null);
			if (result != 0) return result;

			if (Contract != null)
			{
				return Contract.CompareTo(other.Contract);
			}

			return result;
		}

		public override string ToString()
		{
			if (Contract == null) return Price.ToString();
			return Global.GlobalConfig.AvgCustomPriceFormat.PriceToString(Contract, Price);
		}

		public override bool Equals(object obj)
		{
			var other = obj as ContractPrice;
			return (other != null) && (CompareTo(other) == 0);
		}

		public override int GetHashCode()
		{
			// Truncating the price keeps equal instances on the same hash, because equal instances
			// always share a price.
			return (int) Price;
		}
	}
}
