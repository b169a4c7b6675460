using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;
using BRIRETO.Api.Msgs.Contracts.Lookup;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies a strike price range criteria.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.StrikeRangeCriterionMsg)]
    public class StrikeRangeCriterionMsg : ISymbolLookupCriterionMsg, IContractLoadCriterionMsg
    {
        /// <summary>Minimum strike price (Null means whole range down - American)</summary>
        [Tag(1)]
        public double? MinStrikePrice;
        /// <summary>Maximum strike price (Null means whole range up - American)</summary>
        [Tag(2)]
        public double? MaxStrikePrice;
    }
}
