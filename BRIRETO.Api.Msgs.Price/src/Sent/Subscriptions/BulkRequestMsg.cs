/*
 * Sent wrapper holding a list of any IPriceRequestMsg, nested bulk requests included.
 */
using System.Collections.Generic;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Price.Sent.Subscriptions
{
    [TopMsgTypeTag(PriceMsgIDs.BulkRequestMsg)]
    public class BulkRequestMsg : IPriceRequestMsg
    {
        [Tag(1)]
        public List<IPriceRequestMsg> Messages;
    }
}
