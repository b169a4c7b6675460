/*
 * Converts client API search and grouping criteria into their message counterparts. There is one
 * ToMsg overload per criterion type, so the compiler picks the mapping from the argument's static
 * type. Each method copies values field by field, and ID wrappers are unwrapped to their raw
 * Value.
 */
namespace BRIRETO.Api.Impl.Contracts {
	using System.Linq;

	using  Api.Contracts.Criteria;
	using Msgs.Contracts.Criteria;

	internal static class CriterionMsgTransformations {

		#region Contracts

		public static CompoundTypeCriterionMsg ToMsg(CompoundTypeCriterion msg) =>
			new CompoundTypeCriterionMsg {
				CompoundType = msg.CompoundType,
			};

		public static ContractGroupIDCriterionMsg ToMsg(ContractGroupIDCriterion msg) =>
			new ContractGroupIDCriterionMsg {
				ContractGroupID = msg.ID.Value,
			};

		/// <summary>
		/// ToList materialises the kinds into a new list, so later changes to the criterion's
		/// sequence do not reach the message.
		/// </summary>
		public static ContractKindsCriterionMsg ToMsg(ContractKindsCriterion msg) =>
			new ContractKindsCriterionMsg {
				ContractKinds = msg.ContractKinds.ToList(),
			};

		public static ContractTypeCriterionMsg ToMsg(ContractTypeCriterion msg) =>
			new ContractTypeCriterionMsg {
				ContractType = msg.ContractType,
			};

		public static ExchangeIDCriterionMsg ToMsg(ExchangeIDCriterion msg) =>
			new ExchangeIDCriterionMsg {
				ExchangeID = msg.ID.Value,
			};

		/// <summary>
		/// The criterion's HasOptions flag maps to the message's WithOptions field.
		/// </summary>
		public static HasOptionsCriterionMsg ToMsg(HasOptionsCriterion msg) =>
			new HasOptionsCriterionMsg {
				WithOptions = msg.HasOptions,
			};

		public static BaseContractIDCriterionMsg ToMsg(BaseContractIDCriterion msg) =>
			new BaseContractIDCriterionMsg {
				BaseContractID = msg.ID.Value,
			};

		public static LegIDCriterionMsg ToMsg(LegIDCriterion msg) =>
			new LegIDCriterionMsg {
				LegID = msg.LegID.Value
			};

		public static LockingTypeCriterionMsg ToMsg(LockingTypeCriterion msg) =>
			new LockingTypeCriterionMsg {
				LockingType = msg.LockingType,
			};

		public static OptionTypeCriterionMsg ToMsg(OptionTypeCriterion msg) =>
			new OptionTypeCriterionMsg {
				OptionType = msg.OptionType,
			};

		public static ParentContractIDCriterionMsg ToMsg(ParentContractIDCriterion msg) =>
			new ParentContractIDCriterionMsg {
				ParentContractID = msg.ID.Value,
			};

		/// <summary>
		/// Max and Min map to MaxStrikePrice and MinStrikePrice; no ordering between them is
		/// checked here.
		/// </summary>
		public static StrikeRangeCriterionMsg ToMsg(StrikeRangeCriterion msg) =>
			new StrikeRangeCriterionMsg {
				MaxStrikePrice = msg.Max,
				MinStrikePrice = msg.Min,
			};

		/// <summary>
		/// Text and search mode are copied unchanged into the message.
		/// </summary>
		public static Msgs.Contracts.Criteria.TextSearchMsg ToMsg(Api.Contracts.Criteria.TextSearch textSearch) =>
			new Msgs.Contracts.Criteria.TextSearchMsg {
				Text = textSearch.Text,
				Mode = textSearch.Mode,
			};

		#endregion

		#region Grouping

		/// <summary>
		/// The description carries no fields to copy, so an empty message is produced whatever the
		/// argument holds.
		/// </summary>
		public static Msgs.Contracts.Grouping.UniqueExpirationDescriptionMsg ToMsg(Api.Contracts.Grouping.UniqueExpirationDescription msg) =>
			new Msgs.Contracts.Grouping.UniqueExpirationDescriptionMsg();

		#endregion
	}
}
