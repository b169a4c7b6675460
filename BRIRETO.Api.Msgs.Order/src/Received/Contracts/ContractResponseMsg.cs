/*
 * Order-side reply listing the contracts of one base contract together with that base contract's
 * own record; the tags jump from 2 to 5.
 */
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.Api.Msgs.Contracts.Base;
using BRIRETO.ProtoSharp.Tags;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Order.Received.Contracts
{
    [TopMsgTypeTag(TopMsgType.ContractResponse)]
    public class ContractResponseMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public int BaseContractID;

        [Tag(2)]
        public List<ContractMsg> Contracts;

        [Tag(5)]
        public BaseContractMsg BaseContract;
    }
}
