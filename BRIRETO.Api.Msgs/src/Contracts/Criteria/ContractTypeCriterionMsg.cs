using BRIRETO.Api.Values.Contracts;
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;
using BRIRETO.Api.Msgs.Contracts.Lookup;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies which contract type the search should be limited to.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.ContractTypeCriterionMsg)]
    public class ContractTypeCriterionMsg : ISymbolLookupCriterionMsg, IContractLoadCriterionMsg
    {
        /// <summary>Contract type that returned contracts need to match.</summary>
        [Tag(1)]
        public ContractType ContractType;
    }
}
