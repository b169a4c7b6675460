/*
 * Sent message carrying only a protocol version string at tag 1.
 */
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Price.Sent.Connection
{
    [TopMsgTypeTag(PriceMsgIDs.OpenSessionMsg)]
    public class OpenSessionMsg : IPriceRequestMsg
    {
        [Tag(1)]
        public string ProtocolVersion;
    }
}
