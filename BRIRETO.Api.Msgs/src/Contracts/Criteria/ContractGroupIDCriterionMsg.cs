using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;
using BRIRETO.Api.Msgs.Contracts.Lookup;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies which contract group the search should be limited to.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.ContractGroupIDCriterionMsg)]
    public class ContractGroupIDCriterionMsg : ISymbolLookupCriterionMsg, IContractLoadCriterionMsg
    {
        /// <summary>ID of contract group that returned contracts need to belong to.</summary>
        [Tag(1)]
        public int ContractGroupID;
    }
}
