using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;
using BRIRETO.Api.Msgs.Contracts.Lookup;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies which compound contract ID the search should be limited to.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.ParentContractIDCriterionMsg)]
    public class ParentContractIDCriterionMsg : ISymbolLookupCriterionMsg, IContractLoadCriterionMsg
    {
        /// <summary>Parent contract ID.</summary>
        [Tag(1)]
        public int ParentContractID;
    }
}
