using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Contracts.Load
{
    /// <summary>Marker interface for possible criterion messages that can be part of the load expression tree.</summary>
    [MsgTypeTag(ContractExpressionMsgIDs.ContractLoadExpressionNodeMsg)]
    public interface IContractLoadExpressionMsg
    {

    }
}
