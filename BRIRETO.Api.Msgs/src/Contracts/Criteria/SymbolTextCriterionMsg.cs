using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies a textual search criteria on contract symbol.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.SymbolTextCriterionMsg)]
    public class SymbolTextCriterionMsg : IContractLoadCriterionMsg
    {
        /// <summary>Contract symbol text.</summary>
        [Tag(1)]
        public TextSearchMsg SymbolText;
    }
}
