/*
 * Received batch of TickMsg entries for one subscription; IsHistorical is optional and reads false
 * on a new instance.
 */
using System.Collections.Generic;
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Subscriptions;

namespace BRIRETO.Api.Msgs.Price.Received.Subscriptions
{
    [TopMsgTypeTag(PriceMsgIDs.TicksMsg)]
    public class TicksMsg : IPriceResponseMsg
    {
        [Tag(1)]
        public int SubscriptionID;

        [Tag(2, IsRequired = false, DefaultValue = false)]
        public bool IsHistorical = false;

        [Tag(3)]
        public List<TickMsg> Ticks;
    }
}
