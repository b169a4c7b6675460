using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Strategies.Values;

namespace BRIRETO.Domain.Strategies
{
	/// <summary>Rules of the first leg: contract kind, option type and side.</summary>
	public class FirstLegPolicy<TContractType, TOptionType, TSide> : IFirstLegPolicy
		where TContractType : IContractTypePolicy, new()
		where TOptionType : IOptionTypePolicy, new()
		where TSide : IContractSidePolicy, new()
	{
		private readonly TContractType _contractType = new TContractType();
		private readonly TOptionType _optionType = new TOptionType();
		private readonly TSide _side = new TSide();

		public LegValidationResult IsValid(ICompoundLeg compoundLeg)
		{
			var contract = compoundLeg.Contract;
			if (contract == null || contract.Kind != _contractType.Kind || !_side.IsValid(compoundLeg.Side))
				return LegValidationResult.Invalid;
			if (contract.Kind == ContractKind.Option && !_optionType.IsValid(contract.Put))
				return LegValidationResult.Invalid;
			return LegValidationResult.Valid;
		}

		private IEnumerable<bool?> OptionTypes => _contractType.Kind == ContractKind.Option ? _optionType.GetValues : new bool?[] { null };

		public IEnumerable<LegDescription> Describe() =>
			from side in _side.GetValues
			from isPut in OptionTypes
			select new LegDescription { ContractKind = _contractType.Kind, IsPut = isPut, Side = side };

		public IEnumerable<LegDetails> GetDetails() =>
			from side in _side.GetValues
			from isPut in OptionTypes
			select new LegDetails { ContractKind = _contractType.Kind, IsPut = isPut, Side = side, Quantity = new QuantityRange(1) };
	}

	/// <summary>
	/// Rules of a later leg: its contract against its reference leg, its quantity and side against the first leg.
	/// </summary>
	public class NthLegPolicy<TContractDependency, TQtyDependency, TSideDependency> : INthLegPolicy
		where TContractDependency : IContractDependencyPolicy, new()
		where TQtyDependency : IQtyDependencyPolicy, new()
		where TSideDependency : ISideDependencyPolicy, new()
	{
		private readonly TContractDependency _contract = new TContractDependency();
		private readonly TQtyDependency _qty = new TQtyDependency();
		private readonly TSideDependency _side = new TSideDependency();

		public bool ShouldBeSkipped => false;

		public LegValidationResult IsValid<T>(T[] legs, int index, Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg
		{
			var leg = legs[index];
			var first = legs[0];
			if (leg.Contract == null || leg.Side != _side.ShouldBe(first.Side)
				|| !_qty.IsValid(System.Math.Abs(first.Weight), System.Math.Abs(leg.Weight)))
				return LegValidationResult.Invalid;
			var reference = _contract.GetLegReference().GetIndex(index);
			// a leg is not judged against a reference leg that is itself wrong
			if (invalidLegs != null && invalidLegs.ContainsKey(reference) || legs[reference].Contract == null)
				return LegValidationResult.Valid;
			return _contract.IsValid(legs[reference].Contract, leg.Contract);
		}

		public IEnumerable<LegDescription> Describe(LegDescription[] descriptions)
		{
			var index = descriptions.Length;
			var reference = _contract.GetLegReference().GetIndex(index);
			foreach (var description in _contract.Describe(descriptions[reference], reference, index))
			{
				description.Side = _side.ShouldBe(descriptions[0].Side);
				description.QtyRule = _qty.GetRule(index);
				yield return description;
			}
		}

		public IEnumerable<LegDetails> GetDetails(LegDetails[] details)
		{
			var reference = _contract.GetLegReference().GetIndex(details.Length);
			foreach (var leg in _contract.GetDetails(details[reference]))
			{
				leg.Side = _side.ShouldBe(details[0].Side);
				leg.Quantity = _qty.ShouldBe(details[0].Quantity.Min);
				yield return leg;
			}
		}

		public IContractDependencyPolicy GetContractDependencyPolicy() => _contract;

		public IQtyDependencyPolicy GetQtyDependencyPolicy() => _qty;

		public ISideDependencyPolicy GetSideDependencyPolicy() => _side;
	}

	/// <summary>No leg stands at this place.</summary>
	public class NoLeg : INthLegPolicy
	{
		public bool ShouldBeSkipped => true;

		public LegValidationResult IsValid<T>(T[] legs, int index, Dictionary<int, LegValidationResult> invalidLegs) where T : ICompoundLeg =>
			LegValidationResult.Valid;

		public IEnumerable<LegDescription> Describe(LegDescription[] descriptions) => Enumerable.Empty<LegDescription>();

		public IEnumerable<LegDetails> GetDetails(LegDetails[] details) => Enumerable.Empty<LegDetails>();

		public IContractDependencyPolicy GetContractDependencyPolicy() => null;

		public IQtyDependencyPolicy GetQtyDependencyPolicy() => null;

		public ISideDependencyPolicy GetSideDependencyPolicy() => null;
	}

	/// <summary>An option leg: same or related underlying, expiration, option type and strike as its reference leg.</summary>
	internal class OptionDependencyPolicy<TLegReference, TBaseContract, TExpiration, TOptionType, TStrike> : IContractDependencyPolicy
		where TLegReference : ILegReference, new()
		where TBaseContract : IBaseContractPolicy, new()
		where TExpiration : IExpirationPolicy, new()
		where TOptionType : OptionTypeDependencyPolicy, new()
		where TStrike : IStrikeDependencyPolicy, new()
	{
		private readonly TLegReference _reference = new TLegReference();
		private readonly TBaseContract _baseContract = new TBaseContract();
		private readonly TExpiration _expiration = new TExpiration();
		private readonly TOptionType _optionType = new TOptionType();
		private readonly TStrike _strike = new TStrike();

		public ILegReference GetLegReference() => _reference;

		public IStrikeDependencyPolicy GetStrikeDependencyPolicy() => _strike;

		public LegValidationResult IsValid(IContract reference, IContract contract)
		{
			if (contract.Kind != ContractKind.Option || !_baseContract.IsValid(reference, contract)
				|| !_expiration.IsValid(reference, contract) || !_optionType.ShouldBe(reference.Put, contract.Put))
				return LegValidationResult.Invalid;
			if (reference.Kind == ContractKind.Option && !_strike.IsValid(reference.Strike, contract.Strike))
				return LegValidationResult.NotAllowedStrike;
			return LegValidationResult.Valid;
		}

		public IEnumerable<LegDescription> Describe(LegDescription reference, int referenceIndex, int index) =>
			_optionType.GetValues(reference.IsPut).Select(isPut => new LegDescription
			{
				ContractKind = ContractKind.Option,
				IsPut = isPut,
				BaseContractRule = _baseContract.GetRule(referenceIndex, index),
				ExpirationDateRule = _expiration.GetRule(referenceIndex, index),
				StrikeRule = reference.ContractKind == ContractKind.Option ? _strike.GetRule(referenceIndex, index) : string.Empty,
			});

		public IEnumerable<LegDetails> GetDetails(LegDetails reference) =>
			_optionType.GetValues(reference.IsPut).Select(isPut => new LegDetails
			{
				ContractKind = ContractKind.Option,
				IsPut = isPut,
				StrikeDetails = reference.ContractKind == ContractKind.Option ? _strike.Details : StrikeDependencyPolicy.Any,
				ExpirationDetails = _expiration.Details,
			});
	}

	internal interface IBaseContractPolicy
	{
		bool IsValid(IContract reference, IContract contract);

		string GetRule(int referenceIndex, int index);
	}

	internal interface IExpirationPolicy
	{
		bool IsValid(IContract reference, IContract contract);

		string GetRule(int referenceIndex, int index);

		RuleDetails Details { get; }
	}

	public class RelativeLegReference
	{
		public class Prev : ILegReference
		{
			public int GetIndex(int index) => index - 1;
		}
	}

	public class AbsoluteLegReference
	{
		public class First : ILegReference
		{
			public int GetIndex(int index) => 0;
		}
	}

	public class ContractTypePolicy
	{
		public class Option : IContractTypePolicy
		{
			public ContractKind Kind => ContractKind.Option;
		}

		public class Futures : IContractTypePolicy
		{
			public ContractKind Kind => ContractKind.Future;
		}
	}

	public class ContractSidePolicy
	{
		public class Buy : IContractSidePolicy
		{
			public IEnumerable<OrderSide> GetValues { get { yield return OrderSide.Buy; } }

			public bool IsValid(OrderSide side) => side == OrderSide.Buy;
		}

		public class Sell : IContractSidePolicy
		{
			public IEnumerable<OrderSide> GetValues { get { yield return OrderSide.Sell; } }

			public bool IsValid(OrderSide side) => side == OrderSide.Sell;
		}

		public class Any : IContractSidePolicy
		{
			public IEnumerable<OrderSide> GetValues => new[] { OrderSide.Buy, OrderSide.Sell };

			public bool IsValid(OrderSide side) => side == OrderSide.Buy || side == OrderSide.Sell;
		}
	}

	internal class BaseContractPolicy
	{
		/// <summary>Same contract root (C1=C2).</summary>
		public class Same : IBaseContractPolicy
		{
			public bool IsValid(IContract reference, IContract contract) => contract.BaseSymbol == reference.BaseSymbol;

			public string GetRule(int referenceIndex, int index) => $"C{referenceIndex + 1}=C{index + 1}";
		}

		/// <summary>Both options on the same underlying (U1=U2).</summary>
		public class SameUnderlyingAsUnderlying : IBaseContractPolicy
		{
			public bool IsValid(IContract reference, IContract contract) => contract.UnderlyingBaseSymbol == reference.UnderlyingBaseSymbol;

			public string GetRule(int referenceIndex, int index) => $"U{referenceIndex + 1}=U{index + 1}";
		}

		/// <summary>An option on the reference leg's contract (C1=U2).</summary>
		public class SameUnderlyingAsBase : IBaseContractPolicy
		{
			public bool IsValid(IContract reference, IContract contract) => contract.UnderlyingBaseSymbol == reference.BaseSymbol;

			public string GetRule(int referenceIndex, int index) => $"C{referenceIndex + 1}=U{index + 1}";
		}
	}

	internal class ExpirationMonthPolicy
	{
		public class Same : IExpirationPolicy
		{
			public bool IsValid(IContract reference, IContract contract) => contract.ExpirationMonth == reference.ExpirationMonth;

			public string GetRule(int referenceIndex, int index) => $"E{referenceIndex + 1}=E{index + 1}";

			public RuleDetails Details { get; } = new RuleDetails("Same", true, true);
		}

		public class MoreThan : IExpirationPolicy
		{
			public bool IsValid(IContract reference, IContract contract) => contract.ExpirationDate > reference.ExpirationDate;

			public string GetRule(int referenceIndex, int index) => $"E{referenceIndex + 1}<E{index + 1}";

			public RuleDetails Details { get; } = new RuleDetails("Later", false);
		}

		public class Ignore : IExpirationPolicy
		{
			public bool IsValid(IContract reference, IContract contract) => true;

			public string GetRule(int referenceIndex, int index) => string.Empty;

			public RuleDetails Details { get; } = new RuleDetails("Any", true);
		}
	}

	internal class ExpirationDatePolicy
	{
		public class LessThan : IExpirationPolicy
		{
			public bool IsValid(IContract reference, IContract contract) => contract.ExpirationDate < reference.ExpirationDate;

			public string GetRule(int referenceIndex, int index) => $"E{index + 1}<E{referenceIndex + 1}";

			public RuleDetails Details { get; } = new RuleDetails("Earlier", false);
		}
	}

	/// <summary>A leg's strike against its reference leg's strike.</summary>
	public abstract class StrikeDependencyPolicy : IStrikeDependencyPolicy
	{
		internal static readonly RuleDetails Any = new RuleDetails("Any", true);

		public abstract bool IsValid(double referenceStrike, double strike);

		public abstract string GetRule(int referenceIndex, int index);

		public abstract RuleDetails Details { get; }

		protected static string Rule(int referenceIndex, string relation, int index) => $"S{referenceIndex + 1}{relation}S{index + 1}";

		public class Equal : StrikeDependencyPolicy
		{
			public override bool IsValid(double referenceStrike, double strike) => GFTools.EqualDouble(strike, referenceStrike);

			public override string GetRule(int referenceIndex, int index) => Rule(referenceIndex, "=", index);

			public override RuleDetails Details { get; } = new RuleDetails("Same", true, true);
		}

		public class HigherThan : StrikeDependencyPolicy
		{
			public override bool IsValid(double referenceStrike, double strike) => strike > referenceStrike && !GFTools.EqualDouble(strike, referenceStrike);

			public override string GetRule(int referenceIndex, int index) => Rule(referenceIndex, "<", index);

			public override RuleDetails Details { get; } = new RuleDetails("Higher", false);
		}

		public class LowerThan : StrikeDependencyPolicy
		{
			public override bool IsValid(double referenceStrike, double strike) => strike < referenceStrike && !GFTools.EqualDouble(strike, referenceStrike);

			public override string GetRule(int referenceIndex, int index) => Rule(referenceIndex, ">", index);

			public override RuleDetails Details { get; } = new RuleDetails("Lower", false);
		}

		public class LowerOrEqualThan : StrikeDependencyPolicy
		{
			public override bool IsValid(double referenceStrike, double strike) => strike < referenceStrike || GFTools.EqualDouble(strike, referenceStrike);

			public override string GetRule(int referenceIndex, int index) => Rule(referenceIndex, ">=", index);

			public override RuleDetails Details { get; } = new RuleDetails("Lower or Equal", false);
		}

		public class Different : StrikeDependencyPolicy
		{
			public override bool IsValid(double referenceStrike, double strike) => !GFTools.EqualDouble(strike, referenceStrike);

			public override string GetRule(int referenceIndex, int index) => Rule(referenceIndex, "<>", index);

			public override RuleDetails Details { get; } = new RuleDetails("Different", false);
		}

		public class Ignore : StrikeDependencyPolicy
		{
			public override bool IsValid(double referenceStrike, double strike) => true;

			public override string GetRule(int referenceIndex, int index) => string.Empty;

			public override RuleDetails Details => Any;
		}
	}
}
