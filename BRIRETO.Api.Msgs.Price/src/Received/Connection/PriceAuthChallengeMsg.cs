/*
 * Received challenge with the server version, two public-key byte arrays, a timestamp and a token;
 * PriceLogonRequest has Timestamp and Token fields of the same types.
 */
using System;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Price.Received.Connection
{
    [TopMsgTypeTag(PriceMsgIDs.PriceAuthChallengeMsg)]
    public class PriceAuthChallengeMsg : IPriceResponseMsg
    {
        [Tag(1)]
        public string ServerVersion;

        [Tag(2)]
        public byte[] PublicKeyM;

        [Tag(3)]
        public byte[] PublicKeyE;

        [Tag(4)]
        public DateTime Timestamp;

        [Tag(5)]
        public int Token;
    }
}
