/*
 * Sent message with no fields; its message ID alone is the request.
 */
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Price.Sent.Subscriptions
{
    [TopMsgTypeTag(PriceMsgIDs.UnsubscribeAllMsg)]
    public class UnsubscribeAllMsg : IPriceRequestMsg
    {
    }
}
