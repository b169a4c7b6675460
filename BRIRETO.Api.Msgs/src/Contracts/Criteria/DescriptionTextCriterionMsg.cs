using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies a textual search criteria on base contract description.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.DescriptionTextCriterionMsg)]
    public class DescriptionTextCriterionMsg : IContractLoadCriterionMsg
    {
        /// <summary>Base contract description text.</summary>
        [Tag(1)]
        public TextSearchMsg DescriptionText;
    }
}
