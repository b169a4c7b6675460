using System.Collections.Generic;
using BRIRETO.Domain.Common;
using BRIRETO.Domain.Strategies.Values;

namespace BRIRETO.Domain.Strategies
{
	public interface ICompoundLeg
	{
		int Weight { get; }

		OrderSide Side { get; }

		IContract Contract { get; }
	}

	/// <summary>The rules of one strategy (compound type and variant) over its legs.</summary>
	public interface IStrategyPolicy
	{
		string Name { get; }

		string Description { get; }

		string StrategyName { get; }

		string CQGStrategyName { get; }

		CompoundType CompoundType { get; }

		StrategyType StrategyType { get; }

		int LegCount { get; }

		/// <summary>Every allowed combination of legs, one array per case.</summary>
		List<LegDescription[]> LegDescriptions { get; }

		string DetailsFor(OrderSide side);

		T[] SortLegs<T>(T[] source) where T : ICompoundLeg;

		IFirstLegPolicy GetFirstLegPolicy();

		INthLegPolicy GetNthLegPolicy(int index);

		CheckResult Check<T>(T[] compoundLegs) where T : ICompoundLeg;

		CheckResult Check<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg;

		/// <summary>Checks the legs in the order given (no sorting), listing every invalid leg.</summary>
		CheckResult CheckRules<T>(T[] compoundLegs, out Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg;
	}

	public interface IFirstLegPolicy
	{
		LegValidationResult IsValid(ICompoundLeg compoundLeg);

		IEnumerable<LegDescription> Describe();

		IEnumerable<LegDetails> GetDetails();
	}

	/// <summary>Rules of the second and later legs, relative to the legs before them.</summary>
	public interface INthLegPolicy
	{
		/// <summary>No leg stands here.</summary>
		bool ShouldBeSkipped { get; }

		LegValidationResult IsValid<T>(T[] legs, int index, Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg;

		/// <param name="descriptions">the legs before this one</param>
		IEnumerable<LegDescription> Describe(LegDescription[] descriptions);

		IEnumerable<LegDetails> GetDetails(LegDetails[] details);

		IContractDependencyPolicy GetContractDependencyPolicy();

		IQtyDependencyPolicy GetQtyDependencyPolicy();

		ISideDependencyPolicy GetSideDependencyPolicy();
	}

	public interface ISortPolicy
	{
		IEnumerable<T> Sort<T>(IEnumerable<T> legs) where T : ICompoundLeg;
	}

	public interface IOptionTypePolicy
	{
		IEnumerable<bool?> GetValues { get; }

		bool IsValid(bool isPut);
	}

	public interface IContractTypePolicy
	{
		ContractKind Kind { get; }
	}

	public interface IContractSidePolicy
	{
		IEnumerable<OrderSide> GetValues { get; }

		bool IsValid(OrderSide side);
	}

	/// <summary>Which earlier leg a leg's contract rules refer to.</summary>
	public interface ILegReference
	{
		int GetIndex(int index);
	}

	public interface IContractDependencyPolicy
	{
		ILegReference GetLegReference();

		IStrikeDependencyPolicy GetStrikeDependencyPolicy();

		LegValidationResult IsValid(IContract reference, IContract contract);

		/// <summary>Fills the contract part of a leg's description (kind, option type, rules).</summary>
		IEnumerable<LegDescription> Describe(LegDescription reference, int referenceIndex, int index);

		IEnumerable<LegDetails> GetDetails(LegDetails reference);
	}

	public interface IStrikeDependencyPolicy
	{
		bool IsValid(double referenceStrike, double strike);

		string GetRule(int referenceIndex, int index);

		RuleDetails Details { get; }
	}

	public interface IQtyDependencyPolicy
	{
		string GetRule(int index);

		bool IsValid(int referenceWeight, int weight);

		QuantityRange ShouldBe(int referenceWeight);
	}

	public interface ISideDependencyPolicy
	{
		OrderSide ShouldBe(OrderSide firstLegSide);
	}
}
