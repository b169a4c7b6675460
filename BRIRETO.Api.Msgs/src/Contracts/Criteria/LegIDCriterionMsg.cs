using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies which contract ID the search should be limited to.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.LegIDCriterionMsg)]
	public class LegIDCriterionMsg : IContractLoadCriterionMsg, IContractLoadExpressionMsg
	{
        /// <summary>Leg ID.</summary>
        [Tag(1)]
        public int LegID;
	}
}
