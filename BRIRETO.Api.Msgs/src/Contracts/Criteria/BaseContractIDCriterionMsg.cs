using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;
using BRIRETO.Api.Msgs.Contracts.Lookup;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies which contract ID the search should be limited to.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.BaseContractIDCriterionMsg)]
    public class BaseContractIDCriterionMsg : ISymbolLookupCriterionMsg, IContractLoadCriterionMsg
    {
        /// <summary>ID of base contract that returned contracts need to belong to.</summary>
        [Tag(1)]
        public int BaseContractID;
    }
}
