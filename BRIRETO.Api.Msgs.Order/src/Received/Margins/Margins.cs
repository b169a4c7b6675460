/*
 * Two update messages that implement IOrderResponseMsg. Each is tied by TopMsgTypeTag to an
 * OrderMsgIDs entry and carries one tagged list, either account margins or per-contract margins.
 */
using BRIRETO.ProtoSharp.Tags;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Order.Received.Margins
{
    [TopMsgTypeTag(OrderMsgIDs.MarginsChangedMsg)]
    public class MarginsChangedMsg : IOrderResponseMsg
    {
        [Tag(1)]
        public List<Msgs.Risk.MarginMsg> Margins;
    }

    [TopMsgTypeTag(OrderMsgIDs.ContractMarginsChangedMsg)]
    public class ContractMarginsChangedMsg : IOrderResponseMsg
    {
        [Tag(1)]
        public List<Msgs.Contracts.ContractMarginMsg> ContractMargins;
    }
}
