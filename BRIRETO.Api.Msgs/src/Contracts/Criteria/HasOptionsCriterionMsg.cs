using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;
using BRIRETO.Api.Msgs.Contracts.Lookup;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies if the search is limited to option contracts.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.HasOptionsCriterionMsg)]
    public class HasOptionsCriterionMsg : ISymbolLookupCriterionMsg, IContractLoadCriterionMsg
    {
        /// <summary>Indicates whether the returned contracts need to have options (false indicates nothing for that criterion).</summary>
        [Tag(1)]
        public bool WithOptions;
    }
}
