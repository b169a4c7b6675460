using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies a textual search criteria on base contract symbol.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.BaseSymbolTextCriterionMsg)]
    public class BaseSymbolTextCriterionMsg : IContractLoadCriterionMsg
    {
        /// <summary>Base symbol text.</summary>
        [Tag(1)]
        public TextSearchMsg BaseSymbolText;
    }
}
