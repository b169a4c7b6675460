/*
 * Describes one trading target that may be a single account or a block, told apart by IsBlock. It
 * exposes the target's accounts, parent, minimum quantity, three views of its positions and its
 * balances per currency. It implements IComparable, so targets can be sorted against each other.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Balances;
using BRIRETO.Api.Currencies;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.WinForms.Classes.AccountOrBlocks
{
	public interface IAccountOrBlock : IComparable<IAccountOrBlock>
	{
		string Spec { get; }
		string DisplayName { get; }
		IAccount Account { get; }
		IAccount Top { get; }
		IEnumerable<IAccount> All { get; }
		IAccountOrBlock Parent { get; }
		IAllocationBlock AllocationBlock { get; }
		bool IsBlock { get; }
		int MinQty { get; }
		IPositionWrappers AvgPositions { get; }
		IPositionWrappers SummaryPositions { get; }
		IPositionWrappers DetailedPositions { get; }
		IReadOnlyList<IBalance> GetBalances();
		IBalance GetBalance(ICurrency currency);
		IBalance TotalBalance { get; }
		ICurrency BaseCurrency { get; }
	}
}
