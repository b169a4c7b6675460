using BRIRETO.Api.Values.Contracts;
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;
using System.Collections.Generic;
using BRIRETO.Api.Msgs.Contracts.Lookup;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies which contract kind the search should be limited to.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.ContractKindsCriterionMsg)]
    public class ContractKindsCriterionMsg : ISymbolLookupCriterionMsg, IContractLoadCriterionMsg
    {
        /// <summary>Contract kinds, one of which the contract needs to match.</summary>
        [Tag(1)]
        public List<ContractKind> ContractKinds;
    }
}
