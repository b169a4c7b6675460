/*
 * Received quote for one contract: every price, volume and timestamp field is optional and
 * nullable, so a message can carry any subset of them. PriceMetricsMsg is a nested type holding a
 * list of timestamps, attached to a quote at tag 250.
 */
using System;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Price.Received.Subscriptions
{
    public class PriceMetricsMsg
    {
        [Tag(1)]
        public System.Collections.Generic.List<DateTime> Timestamps;
    }
    
    [TopMsgTypeTag(PriceMsgIDs.QuoteMsg)]
    public class QuoteMsg : IPriceResponseMsg
    {
        [Tag(1)]
        public int ContractID;

        /// <summary>
        /// A null here means the field was absent, which differs from a zero price; tag 2 is
        /// unused.
        /// </summary>
        [Tag(3, IsRequired = false)]
        public double? LastPrice;

        [Tag(4, IsRequired = false)]
        public int? LastVol;

        [Tag(5, IsRequired = false)]
        public DateTime? LastDateTime;

        [Tag(6, IsRequired = false)]
        public int? TotalVol;

        [Tag(7, IsRequired = false)]
        public double? AskPrice;

        [Tag(8, IsRequired = false)]
        public int? AskVol;

        [Tag(9, IsRequired = false)]
        public double? BidPrice;

        [Tag(10, IsRequired = false)]
        public int? BidVol;

        [Tag(11, IsRequired = false)]
        public double? OpenPrice;

        [Tag(12, IsRequired = false)]
        public double? HighPrice;

        [Tag(13, IsRequired = false)]
        public double? LowPrice;

        [Tag(14, IsRequired = false)]
        public double? Change;

        [Tag(15, IsRequired = false)]
        public double? ChangePercent;

        [Tag(16, IsRequired = false)]
        public double? Settlement;

        [Tag(17, IsRequired = false)]
        public int? OpenInterest;

        [Tag(18, IsRequired = false)]
        public DateTime? SettlementTimestamp;

        /// <summary>
        /// The only unsigned volume field; the other volumes are int?.
        /// </summary>
        [Tag(19, IsRequired = false)]
        public uint? CumLastVol;

        [Tag(20, IsRequired = false)]
        public double? PendingSettlement;

        [Tag(21, IsRequired = false)]
        public DateTime? PendingSettlementTimestamp;

        /// <summary>
        /// Both flags are plain bools, not nullable, so a new instance reads false for each.
        /// </summary>
        [Tag(100, IsRequired = false, DefaultValue = false)]
        public bool OldPrice = false;

        [Tag(101, IsRequired = false, DefaultValue = false)]
        public bool Hidden = false;

        [Tag(250, IsRequired = false)]
        public PriceMetricsMsg Metrics;

        /// <summary>
        /// Cleared is a PriceFields value at tag 300, well apart from the price fields' tags.
        /// </summary>
        [Tag(300, IsRequired = false)]
        public PriceFields Cleared;
    }
}
