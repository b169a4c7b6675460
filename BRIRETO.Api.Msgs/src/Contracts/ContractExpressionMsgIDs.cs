/*
 * Assigns each contract expression message type a distinct number, which MsgTypeTag attributes
 * reference to mark the concrete type in serialized trees; the two expression interfaces reuse the
 * node numbers 1 and 16.
 */
namespace BRIRETO.Api.Msgs.Contracts
{
    internal static class ContractExpressionMsgIDs
	{
		public const uint SymbolLookupExpressionNodeMsg = 1;
		public const uint BaseContractIDCriterionMsg = 2;
		public const uint SymbolTextCriterionMsg = 3;
		public const uint BaseSymbolTextCriterionMsg = 4;
		public const uint CompoundTypeCriterionMsg = 5;
		public const uint ContractGroupIDCriterionMsg = 6;
		public const uint ContractKindsCriterionMsg = 7;
		public const uint ContractTypeCriterionMsg = 8;
		public const uint DescriptionTextCriterionMsg = 9;
		public const uint ExchangeIDCriterionMsg = 10;
		public const uint HasOptionsCriterionMsg = 11;
		public const uint LockingTypeCriterionMsg = 12;
		public const uint OptionTypeCriterionMsg = 13;
		public const uint ParentContractIDCriterionMsg = 14;
		public const uint StrikeRangeCriterionMsg = 15;
		public const uint ContractLoadExpressionNodeMsg = 16;
		public const uint UniqueExpirationMsg = 17;
		/// <summary>
		/// New types need an unused number; changing one alters its serialized tag.
		/// </summary>
		public const uint LegIDCriterionMsg = 18;
	}
}
