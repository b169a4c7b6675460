using BRIRETO.Api.Values.Contracts;
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;
using BRIRETO.Api.Msgs.Contracts.Lookup;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies which compound type the search should be limited to.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.CompoundTypeCriterionMsg)]
    public class CompoundTypeCriterionMsg : ISymbolLookupCriterionMsg, IContractLoadCriterionMsg
    {
        /// <summary>Compound type that returned contracts need to match.</summary>
        [Tag(1)]
        public CompoundType CompoundType;
    }
}
