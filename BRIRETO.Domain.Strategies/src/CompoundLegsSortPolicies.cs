/*
 * Defines concrete sort policies for compound legs. Each one pairs a key (strike, side, put flag,
 * expiration month or contract kind) with an ascending or descending execution from
 * ByPropertyBase. MultiSort runs up to three policies in sequence and feeds each one's output into
 * the next. Because the executions switch to ThenBy on an already ordered sequence, the first
 * policy becomes the primary key and the later ones only break ties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Strategies.Values;

namespace BRIRETO.Domain.Strategies
{
	/// <summary>
	/// Identity policy that returns the legs unchanged. It fills the third slot of the
	/// two-parameter MultiSort, where it adds no ordering.
	/// </summary>
	internal class SortNone : ISortPolicy
	{
		public IEnumerable<T> Sort<T>(IEnumerable<T> legs) where T : ICompoundLeg
		{
			return legs;
		}
	}

	/// <summary>
	/// Two-key variant, built by appending SortNone as the third policy.
	/// </summary>
	internal class MultiSort<T1, T2> : MultiSort<T1, T2, SortNone>
		where T1 : ISortPolicy, new()
		where T2 : ISortPolicy, new()
	{
	}

	internal class MultiSort<T1, T2, T3> : ISortPolicy
		where T1 : ISortPolicy, new()
		where T2 : ISortPolicy, new()
		where T3 : ISortPolicy, new()
	{
		private readonly ISortPolicy[] _policies = {Singleton<T1>.Instance, Singleton<T2>.Instance, Singleton<T3>.Instance};

		public IEnumerable<T> Sort<T>(IEnumerable<T> legs) where T : ICompoundLeg
		{
			// Aggregate threads the sequence through T1, then T2, then T3. The LINQ sorts are
			// deferred, so nothing is ordered until the caller enumerates the result.
			return _policies.Aggregate(legs, (IEnumerable<T> current, ISortPolicy sortPolicy) => sortPolicy.Sort(current));
		}
	}

	/// <summary>
	/// The key is the contract's double strike.
	/// </summary>
	internal class SortByStrike : ByPropertyBase
	{
		internal class Implementation<TExecution> : Implementation<TExecution, double>
			where TExecution : ISortExecution<double>, new()
		{
			protected override double GetKey<T>(T leg) { return leg.Contract.Strike; }
		}

		internal class Asc : Implementation<Asc<double>>
		{
		}

		internal class Desc : Implementation<Desc<double>>
		{
		}
	}

	/// <summary>
	/// OrderSide values are compared by the enum's underlying numbers.
	/// </summary>
	internal class SortBySide : ByPropertyBase
	{
		internal class Implementation<TExecution> : Implementation<TExecution, OrderSide>
			where TExecution : ISortExecution<OrderSide>, new()
		{
			protected override OrderSide GetKey<T>(T leg) { return leg.Side; }
		}

		internal class Asc : Implementation<Asc<OrderSide>>
		{
		}

		internal class Desc : Implementation<Desc<OrderSide>>
		{
		}
	}

	internal class SortByOptionType : ByPropertyBase
	{
		/// <summary>
		/// The key is the Put flag, so ascending order places calls (false) before puts (true), and
		/// descending order reverses that.
		/// </summary>
		internal class Implementation<TExecution> : Implementation<TExecution, bool>
			where TExecution : ISortExecution<bool>, new()
		{
			protected override bool GetKey<T>(T leg) { return leg.Contract.Put; }
		}

		internal class Asc : Implementation<Asc<bool>>
		{
		}

		internal class Desc : Implementation<Desc<bool>>
		{
		}
	}

	internal class SortByExpirationDate : ByPropertyBase
	{
		/// <summary>
		/// Orders legs by the int value of Contract.ExpirationMonth.
		/// </summary>
		internal class Implementation<TExecution> : Implementation<TExecution, int>
			where TExecution : ISortExecution<int>, new()
		{
			protected override int GetKey<T>(T leg) { return leg.Contract.ExpirationMonth; }
		}

		internal class Asc : Implementation<Asc<int>>
		{
		}

		internal class Desc : Implementation<Desc<int>>
		{
		}
	}

	internal class SortByContractType : ByPropertyBase
	{
		/// <summary>
		/// ContractKind values are compared by the enum's underlying numbers.
		/// </summary>
		internal class Implementation<TExecution> : Implementation<TExecution, ContractKind>
			where TExecution : ISortExecution<ContractKind>, new()
		{
			protected override ContractKind GetKey<T>(T leg) { return leg.Contract.Kind; }
		}

		internal class Asc : Implementation<Asc<ContractKind>>
		{
		}

		internal class Desc : Implementation<Desc<ContractKind>>
		{
		}
	}
}
