/*
 * Received list of price levels for one subscription with an optional timestamp; as in DomMsg,
 * Timestamp starts at DateTime.MinValue and Levels as an empty list.
 */
using System;
using System.Collections.Generic;
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Subscriptions;

namespace BRIRETO.Api.Msgs.Price.Received.Subscriptions
{
    [TopMsgTypeTag(PriceMsgIDs.HistogramMsg)]
    public class HistogramMsg : IPriceResponseMsg
    {
        [Tag(1)]
        public int SubscriptionID;

        [Tag(2, IsRequired = false)]
        public DateTime Timestamp = DateTime.MinValue;

        [Tag(3)]
        public List<PriceLevelMsg> Levels = new List<PriceLevelMsg>();
    }
}
