using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Contracts.Grouping
{
    /// <summary>Contract grouping by unique expiration dates.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.UniqueExpirationMsg)]
    public class UniqueExpirationDescriptionMsg : Load.IContractLoadGroupDescriptionMsg
    {
    }
}
