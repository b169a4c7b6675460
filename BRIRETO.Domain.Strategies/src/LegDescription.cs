using System.Linq;
using System.Text;
using BRIRETO.Domain.Strategies.Values;

namespace BRIRETO.Domain.Strategies
{
	/// <summary>One leg of one allowed case of a strategy: its kind, option type, side and rules (e.g. S1&lt;S2).</summary>
	public class LegDescription
	{
		public ContractKind ContractKind { get; set; }

		/// <summary>Put, call, or null when either (or not an option).</summary>
		public bool? IsPut { get; set; }

		public OrderSide Side { get; set; }

		public string QtyRule { get; set; }

		public string BaseContractRule { get; set; }

		public string ExpirationDateRule { get; set; }

		public string StrikeRule { get; set; }

		public override string ToString()
		{
			var kind = IsPut.HasValue ? (IsPut.Value ? "Put" : "Call") : ContractKind.ToString();
			return string.Join(" ", new[] { Side.ToString(), kind, QtyRule, BaseContractRule, ExpirationDateRule, StrikeRule }
				.Where(s => !string.IsNullOrEmpty(s)));
		}
	}

	/// <summary>How one rule (strike, expiration) of a leg reads for people, relative to its reference leg.</summary>
	public class RuleDetails
	{
		public RuleDetails(string description, bool canBeSummarized, bool same = false)
		{
			Description = description;
			CanBeSummarized = canBeSummarized;
			Same = same;
		}

		public string Description { get; }

		/// <summary>One line can state the rule for all the legs having it.</summary>
		public bool CanBeSummarized { get; }

		/// <summary>The leg has the reference leg's value (same strike number).</summary>
		public bool Same { get; }
	}

	/// <summary>One leg of one case of a strategy, for the rules text ("Sell 1 Call, Strike 2 (Higher)").</summary>
	public class LegDetails
	{
		public OrderSide Side { get; set; }

		public QuantityRange Quantity { get; set; }

		public ContractKind ContractKind { get; set; }

		public bool? IsPut { get; set; }

		/// <summary>Null for the first leg.</summary>
		public RuleDetails StrikeDetails { get; set; }

		/// <summary>Null for the first leg.</summary>
		public RuleDetails ExpirationDetails { get; set; }

		/// <param name="index">number of the last strike named; a leg with another strike takes the next one</param>
		/// <param name="sameIndex">the same for expirations</param>
		public string ToString(bool showStrike, ref int index, bool showExpiration, ref int sameIndex)
		{
			var isOption = ContractKind == ContractKind.Option;
			var result = new StringBuilder($"{Side} {Quantity} ");
			result.Append(isOption ? (IsPut.HasValue ? (IsPut.Value ? "Put" : "Call") : "Option") : ContractKind.ToString());
			if (isOption)
			{
				index = Next(StrikeDetails, index);
				if (showStrike)
					result.Append($", Strike {index}{Suffix(StrikeDetails)}");
			}
			sameIndex = Next(ExpirationDetails, sameIndex);
			if (showExpiration)
				result.Append($", Expiration {sameIndex}{Suffix(ExpirationDetails)}");
			return result.ToString();
		}

		public override string ToString()
		{
			int index = 1, sameIndex = 1;
			return ToString(true, ref index, true, ref sameIndex);
		}

		private static int Next(RuleDetails details, int index) => details == null || details.Same ? index : index + 1;

		private static string Suffix(RuleDetails details) => details == null || details.Same ? string.Empty : $" ({details.Description})";
	}

	public struct QuantityRange
	{
		public QuantityRange(int quantity) : this(quantity, quantity)
		{
		}

		public QuantityRange(int min, int max)
		{
			Min = min;
			Max = max;
		}

		public int Min { get; }

		public int Max { get; }

		public override string ToString()
		{
			if (Min == int.MinValue)
				return "any";
			if (Max == int.MaxValue)
				return Min + "+";
			return Min == Max ? Min.ToString() : $"{Min}-{Max}";
		}
	}
}
