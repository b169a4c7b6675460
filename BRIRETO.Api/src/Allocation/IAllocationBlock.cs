/*
 * Live allocation block: its name, rule, items keyed by account ID, total lots, combined balance
 * and positions. It also has methods that return position and balance lists, and it is sortable
 * through IComparable.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Balances;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Values.AllocBlock;

namespace BRIRETO.Api.Allocation
{
    public interface IAllocationBlock : IComparable
    {
        string Name { get; }
        AllocationRule Rule { get; }
        /// <summary>
        /// Keying items by AccountID matches the one-item-per-account rule that
        /// AllocationBlockTemplate enforces.
        /// </summary>
        IReadOnlyDictionary<AccountID, IAllocationBlockItem> Items { get; }
        int TotalLots { get; }
        IBalance TotalBalance { get; }
        IReadOnlyDictionary<IContract, IPosition> AvgPositions { get; }
        IReadOnlyDictionary<IContract, IReadOnlyList<IPosition>> DetailedPositions { get; }
        IReadOnlyList<IPosition> GetIndividualAvgPositions();
        IReadOnlyList<IPosition> GetAggregatedAvgPositions();
        IReadOnlyList<IBalance> GetBalances();
    }
}
