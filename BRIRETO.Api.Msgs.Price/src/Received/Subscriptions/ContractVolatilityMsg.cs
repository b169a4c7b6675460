/*
 * Per-contract volatility entry with no top-level message ID of its own, used here only inside the
 * list in VolatilityResponseMsg.
 */
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Price.Received.Subscriptions
{
    public class ContractVolatilityMsg
    {
        /// <summary>
        /// Tags start at 10 in this class; the optional fields' initializers match their
        /// DefaultValue, so an absent field and a new instance agree.
        /// </summary>
        [Tag(10)]
        public string EleSymbol;

        [Tag(11, IsRequired = false, DefaultValue = false)]
        public bool IsDefault = false;

        [Tag(12)]
        public double Volatility;

        [Tag(13)]
        public double Threshold;

        [Tag(14)]
        public DateTime LastUpdate;

        [Tag(15, IsRequired = false, DefaultValue = false)]
        public bool IsValid = false;

        [Tag(16, IsRequired = false, DefaultValue = 0.0)]
        public double PriceChange = 0;

        [Tag(17, IsRequired = false, DefaultValue = 0.0)]
        public double PriceChangePercent = 0.0;

        [Tag(18, IsRequired = false, DefaultValue = 0)]
        public int Period = 0;
    }
}
