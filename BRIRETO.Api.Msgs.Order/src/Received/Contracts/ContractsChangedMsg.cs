/*
 * Empty message: its type tag alone is its content.
 */
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Order.Received.Contracts
{
    [TopMsgTypeTag(TopMsgType.ContractsChanged)]
    public class ContractsChangedMsg : IOrderResponseMsg
    {
    }
}
