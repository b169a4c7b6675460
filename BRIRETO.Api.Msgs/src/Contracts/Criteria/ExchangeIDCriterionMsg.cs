using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;
using BRIRETO.Api.Msgs.Contracts.Lookup;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies which exchange the search should be limited to.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.ExchangeIDCriterionMsg)]
    public class ExchangeIDCriterionMsg : ISymbolLookupCriterionMsg, IContractLoadCriterionMsg
    {
        /// <summary>ID of exchange that returned contracts need to belong to.</summary>
        [Tag(1)]
        public int ExchangeID;
    }
}
