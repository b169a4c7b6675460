/*
 * Challenge data sent by the server: its version string, two public key parts as raw byte arrays,
 * a timestamp and an integer token.
 */
using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Order.Received.Connection
{

    [TopMsgTypeTag(TopMsgType.AuthChallenge)]
    // authentication initialization
    public class OrderAuthChallengeMsg : IOrderResponseMsg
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
