/*
 * Order-side reply to a contract load request, matched to it by OriginalRequestID and carrying the
 * loaded contracts.
 */
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.ProtoSharp.Tags;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Order.Received.Contracts
{
    [TopMsgTypeTag(TopMsgType.ContractLoadResponse)]
    public class ContractLoadResponseMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public int OriginalRequestID;

        [Tag(2)]
        public List<ContractMsg> Contracts;

    }
}
