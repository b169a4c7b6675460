/*
 * Declares the enums shared by the feed classes: connection and subscription states, packet kinds,
 * quote fields, output formats and vendor identifiers. Each enum uses default numbering from 0, so
 * a field of any of these types that is never assigned holds its first member, such as Unknown or
 * Undefined.
 */
namespace LantaNo
{
    using System;

    public class SSEnums
    {
        public SSEnums()
        {

        }

        public enum ConnectionState
        {
            Unknown,
            Error,
            NotReady,
            Ready,

            Connecting,
            ConnectionFailed,
            Connected,

            Disconnecting,
            Disconnected,

            Reconnecting,
            UnexpectedDisconnect,
            Reconnected,

            Retrying,
            NotAuthorized
        }

        /// <summary>
        /// SSHistoryClass stores the name of History as its Type text.
        /// </summary>
        public enum DataPacketType
        {
            Unknown,
            Feed,
            History,
            Log,
            State,
            Error,
            Message,
            Event,
            Heartbeat
        }

        public enum Fields
        {
            Version,
            Now,
            Path,
            Log
        }

        public enum PacketType
        {
            Undefined,
            Live,
            Recap,
            Ignore
        }

        /// <summary>
        /// SSDataClass.Update switches on every member of this enum.
        /// </summary>
        public enum PriceFields
        {
            Feed,
            Type,
            Symbol,
            Description,
            Low,
            Bid,
            Ask,
            Last,
            Open,
            High,
            Close,
            Change,
            PrevClose,
            BidSize,
            AskSize,
            LastSize,
            Volume,
            UpdateTime,
            Epoch,
            Delayed,
            Recap,
            PERatio,
            DividendAmount,
            DividendYield,
            DividendDate
        }

        public enum SubscriptionState
        {
            Subscribing,
            Subscribed,
            Resubscribing,
            Unsubscribed,
            Deleted
        }

        /// <summary>
        /// SSDataClass starts with Undefined and prints the member name in its text form.
        /// </summary>
        public enum SubscriptionType
        {
            Undefined,
            Ticks,
            Price
        }

        /// <summary>
        /// Selects the SSDataClass and SSHistoryClass output: Pipe and CRLF give key=value text
        /// with that separator, and Json gives serialized properties.
        /// </summary>
        public enum ToStringType
        {
            Json,
            Pipe,
            CRLF
        }

        /// <summary>
        /// SSFeedCollection maps upper-cased feed names to these members, with None for an
        /// unmatched name. Three spellings map to Ameritrade, and Ironbeam is served by the Cannon
        /// class.
        /// </summary>
        public enum Vendors
        {
            None,
            Gain,
            Matrix,
            Ameritrade,
            TransAct,
            TradeStation,
            Schwab,
            UK,
            IG,
            TraderBytes,
            Tradovate,
            Cannon,
            Ironbeam,
            Polygon,
            Tradier,
            TalvaRex
        }
    }
}
