/*
 * Received volatility answer with subscription and full-update flags and a list of
 * ContractVolatilityMsg entries; tag numbering starts at 2.
 */
using BRIRETO.ProtoSharp.Tags;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Price.Received.Subscriptions
{
    [TopMsgTypeTag(PriceMsgIDs.VolatilityResponseMsg)]
    public class VolatilityResponseMsg : IPriceResponseMsg
    {
        [Tag(2)]
        public bool IsSubscribed;

        [Tag(3)]
        public bool IsFullUpdate;

        [Tag(4)]
        public List<ContractVolatilityMsg> ContractsVolatility;
    }
}
