/*
 * Gives each price message class a numeric ID, which the classes reference through their
 * TopMsgTypeTag attribute; received and sent messages share this one numbering.
 */
namespace BRIRETO.Api.Msgs.Price
{
    public static class PriceMsgIDs
    {
        /// <summary>
        /// IDs run from 1 to 23 with no gaps or repeats, so a new message needs a number not
        /// already listed here.
        /// </summary>
        public const uint PriceLogonRequest = 1;
        public const uint PriceLogonResponseMsg = 2;
        public const uint PriceAuthChallengeMsg = 3;
        public const uint AuthResponseMsg = 4;
        public const uint DisconnectMsg = 5;
        public const uint SubscribeMsg = 6;
        public const uint UnsubscribeAllMsg = 7;
        public const uint UnsubscribeMsg = 8;
        public const uint DomMsg = 9;
        public const uint QuoteMsg = 10;
        public const uint TicksMsg = 11;
        public const uint ErrorMsg = 12;
        public const uint HistogramMsg = 13;
        public const uint BarsMsg = 14;
        public const uint ContinuousContractOffsetMsg = 15;
        public const uint RequestContinuousContractOffsetsMsg = 16;
        public const uint OpenSessionMsg = 17;
        public const uint HeatmapRequestMsg = 18;
        public const uint VolatilityResponseMsg = 19;
        public const uint ImpliedVolatilityMsg = 20;
        public const uint BulkRequestMsg = 21;
        public const uint PingMsg = 22;
        public const uint PingReplyMsg = 23;
    }
}
