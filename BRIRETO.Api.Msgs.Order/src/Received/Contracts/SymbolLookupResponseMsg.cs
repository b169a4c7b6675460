/*
 * Reply to a symbol lookup request, matched by OriginalRequestID, that returns contracts and base
 * contracts in two separate lists.
 */
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.Api.Msgs.Contracts.Base;
using BRIRETO.ProtoSharp.Tags;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Order.Received.Contracts
{
    [TopMsgTypeTag(TopMsgType.SymbolLookupResponse)]
    public class SymbolLookupResponseMsg : IOrderResponseMsg
    {

        [Tag(1)]
        public int OriginalRequestID;

        [Tag(2)]
        public List<ContractMsg> Contracts;

        [Tag(3)]
        public List<BaseContractMsg> BaseContracts;

    }
}
