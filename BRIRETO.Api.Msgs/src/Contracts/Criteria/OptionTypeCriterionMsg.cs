using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;
using BRIRETO.Api.Msgs.Contracts.Lookup;
using BRIRETO.Api.Values.Contracts.Lookup;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies a criteria on option contract type.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.OptionTypeCriterionMsg)]
    public class OptionTypeCriterionMsg : ISymbolLookupCriterionMsg, IContractLoadCriterionMsg
    {
        /// <summary>Option type of the contract</summary>
        [Tag(1)]
        public SymbolLookupCriteriaOptionType OptionType;
    }
}
