/*
 * Narrows a contract sequence to unexpired contracts. It keeps either those whose Month and Year
 * appear in given lists, or those within the first count expiration months, and takes the nearest
 * contract from that result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Values.Contracts.Continuous;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts.Base
{
	static class BaseContractFuncs
	{
		public static IReadOnlyList<Contract> GetContracts(IEnumerable<Contract> contracts, int count, List<int> months, List<int> years)
		{
			var list = new List<Contract>();
			int monthCount = 0;
            int lastExpirationMonth = 0;
			// A contract passes when its ExpirationDate is not before now and either years is null
			// or both lists contain its Month and Year.
			foreach (var contract in from c in contracts
				where c.ExpirationDate >= DateTime.Now && (!((months == null || years == null ||
				                                            months.IndexOf(c.Month) <= -1 ||
				                                            years.IndexOf(c.Year) <= -1) &&
				                                           months != null) ||
				                                           years == null)
				select c)
			{
				// monthCount rises whenever ExpirationMonth differs from the previous contract's,
				// following input order. With count 1 and months 3, 3, 6, the first two contracts
				// are kept and the third ends the loop.
				if (lastExpirationMonth != contract.ExpirationMonth)
				{
					monthCount++;
					lastExpirationMonth = contract.ExpirationMonth;
				}
				// The count limit applies only when a list is null, and a count of 0 or less means
				// no limit.
				if ((months == null || years == null) && count > 0 && monthCount > count)
				{
					break;
				}
				list.Add(contract);
			}
			return list;
		}

		public static IReadOnlyList<Contract> GetNearestContracts(IEnumerable<Contract> contracts, int nearestNumber)
		{
			return GetContracts(contracts, nearestNumber, null, null);
		}

		public static Option<Contract> GetNearestContract(IEnumerable<Contract> contracts)
		{
			return GetNearestContracts(contracts, 1).HeadOrNone();
		}
	}
}
