/*
 * Received batch of bars for one subscription; SubscriptionID shares its name and type with the ID
 * set in SubscribeMsg.
 */
using System.Collections.Generic;
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Subscriptions;

namespace BRIRETO.Api.Msgs.Price.Received.Subscriptions
{
    [TopMsgTypeTag(PriceMsgIDs.BarsMsg)]
    public class BarsMsg : IPriceResponseMsg
    {
        [Tag(1)]
        public int SubscriptionID;

        [Tag(2)]
        public List<BarMsg> Bars;
    }
}
