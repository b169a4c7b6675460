using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Load;
using BRIRETO.Api.Msgs.Contracts.Lookup;
using BRIRETO.Api.Values.Contracts.Lookup;

namespace BRIRETO.Api.Msgs.Contracts.Criteria
{
    /// <summary>Expression leaf that specifies a criteria on option contract locking state.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.LockingTypeCriterionMsg)]
    public class LockingTypeCriterionMsg : ISymbolLookupCriterionMsg, IContractLoadCriterionMsg
    {
        /// <summary>Locking type of the contract</summary>
        [Tag(1)]
        public SymbolLookupCriteriaLockingType LockingType;
    }
}
