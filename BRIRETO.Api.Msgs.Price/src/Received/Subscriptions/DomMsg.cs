/*
 * Received message carrying bid and ask price-level lists for one subscription and contract, plus
 * an optional Delta flag and timestamp.
 */
using System;
using System.Collections.Generic;
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Subscriptions;

namespace BRIRETO.Api.Msgs.Price.Received.Subscriptions
{
    [TopMsgTypeTag(PriceMsgIDs.DomMsg)]
    public class DomMsg : IPriceResponseMsg
    {
        [Tag(1)]
        public int SubscriptionID;
        [Tag(2)]
        public int ContractID;
        /// <summary>
        /// A new instance holds DateTime.MinValue until a timestamp is set.
        /// </summary>
        [Tag(3, IsRequired = false)]
        public DateTime Timestamp = DateTime.MinValue;

        [Tag(4, IsRequired = false, DefaultValue = false)]
        public bool Delta;

        [Tag(5)]
        public List<PriceLevelMsg> Bids = new List<PriceLevelMsg>();

        [Tag(6)]
        public List<PriceLevelMsg> Asks = new List<PriceLevelMsg>();
    }
}
