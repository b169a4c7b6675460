/*
 * Received implied-volatility values for one contract, each optional: market, bid and ask, their
 * interpolated counterparts, a timestamp for each group, a model and a Cleared set.
 */
using System;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Price.Received.Subscriptions
{
    [TopMsgTypeTag(PriceMsgIDs.ImpliedVolatilityMsg)]
    public class ImpliedVolatilityMsg : IPriceResponseMsg
    {
        [Tag(1)]
        public int ContractID;
        /// <summary>
        /// Nullable fields let an absent value stay null rather than read as zero; tag 2 is unused
        /// in this class.
        /// </summary>
        [Tag(3, IsRequired = false)]
        public double? Market;
        [Tag(4, IsRequired = false)]
        public double? Bid;
        [Tag(5, IsRequired = false)]
        public double? Ask;
        [Tag(6, IsRequired = false)]
        public DateTime? MarketTimestamp;
        [Tag(7, IsRequired = false)]
        public ImpliedVolatilityModel Model;
        [Tag(8, IsRequired = false)]
        public double? MarketInterpolated;
        [Tag(9, IsRequired = false)]
        public double? BidInterpolated;
        [Tag(10, IsRequired = false)]
        public double? AskInterpolated;
        [Tag(11, IsRequired = false)]
        public DateTime? InterpolatedTimestamp;
        [Tag(100, IsRequired = false)]
        public ImpliedVolatilityFields Cleared;
    }
}
