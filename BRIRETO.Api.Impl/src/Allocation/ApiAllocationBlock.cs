/*
 * Wraps a domain AllocationBlock as the client-facing IAllocationBlock, converting contracts,
 * positions, balances and accounts through the ToClient transforms. Items is converted once in the
 * constructor and kept. The position and balance views are rebuilt from the backing block on every
 * access, so they follow its current state. Equality and hashing both rest on name, rule and the
 * per-account lot counts, while ordering compares by name alone.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Balances;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Balances;
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Positions;
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Values.AllocBlock;
using BRIRETO.Domain.Common.HashTools;
using IPosition = BRIRETO.Api.Positions.IPosition;
using ImplPosition = BRIRETO.Api.Impl.Positions.IPosition;

namespace BRIRETO.Api.Impl.Allocation
{
	internal class ApiAllocationBlock : IAllocationBlock, IComparable
	{
		private readonly AllocationBlock _backing;

		/// <summary>
		/// Each read builds a new dictionary; each value is cast to the implementation IPosition so
		/// the matching ToClient overload applies.
		/// </summary>
		public IReadOnlyDictionary<IContract, IPosition> AvgPositions =>
			_backing.AvgPositions.ToDictionary(
				pair => (IContract)pair.Key.ToClient(),
				pair => (IPosition)((ImplPosition)pair.Value).ToClient());

		/// <summary>
		/// Each contract's position list is converted element by element into a fresh read-only
		/// list on every read.
		/// </summary>
		public IReadOnlyDictionary<IContract, IReadOnlyList<IPosition>> DetailedPositions =>
			_backing.DetailedPositions.ToDictionary(
				pair => (IContract)pair.Key.ToClient(),
				pair => pair.Value.Select(
					position => (IPosition)position.ToClient()).ToReadOnlyList());

		public IReadOnlyDictionary<AccountID, IAllocationBlockItem> Items { get; }

		public string Name => _backing.Name;

		public AllocationRule Rule => _backing.Rule;

		public IBalance TotalBalance => _backing.TotalBalance.ToClient();

		public int TotalLots => _backing.TotalLots;

		public ApiAllocationBlock(AllocationBlock backing)
		{
			_backing = backing ?? throw new ArgumentNullException(nameof(backing));

			// Items are keyed by account ID, so ToDictionary throws if two backing items share an
			// account; the cast picks the AllocationBlockItem overload of ToClient.
			Items = backing.Items.ToDictionary(x => x.Account.ID, (Func<AllocationBlockItem, IAllocationBlockItem>)DomainToClientTransforms.ToClient);
		}

		public int CompareTo(object obj)
		{
			// A null or non-ApiAllocationBlock argument gives a null name, and
			// string.CompareTo(null) returns a positive value, so this block sorts after it.
			return Name.CompareTo((obj as ApiAllocationBlock)?.Name);
		}

		public override bool Equals(object obj)
		{
			if (obj is null) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((ApiAllocationBlock)obj);
		}

		public IReadOnlyList<IPosition> GetAggregatedAvgPositions()
		{
			return _backing.GetAggregatedAvgPositions()
				.Select((Func<ImplPosition, IPosition>)DomainToClientTransforms.ToClient).ToList();
		}

		public IReadOnlyList<IBalance> GetBalances()
		{
			return _backing.Balances.Values.Select((Func<Balance, IBalance>) DomainToClientTransforms.ToClient).ToList();
		}

		public override int GetHashCode()
		{
			// Hashes the same name, rule and (account ID, lots) pairs that Equals compares, so
			// equal blocks hash alike.
			return HashCode.Generate(
				false,
				Name,
				Rule,
				HashCode.Generate(Items.Select(
					i => (i.Key, i.Value.Lots))));
		}

		public IReadOnlyList<IPosition> GetIndividualAvgPositions()
		{
			return _backing.GetIndividualAvgPositions()
				.Select((Func<ImplPosition, IPosition>)DomainToClientTransforms.ToClient).ToList();
		}

		public override string ToString()
		{
			return _backing.ToString();
		}

		protected bool Equals(ApiAllocationBlock other)
		{
			// The (account ID, lots) pairs are compared in each Items dictionary's enumeration
			// order, and account details other than the ID are ignored.
			return Name == other.Name && Rule == other.Rule &&
				Items.Select(i => (i.Key, i.Value.Lots)).SequenceEqual(
					other.Items.Select(i => (i.Key, i.Value.Lots))); 
		}
	}
}
