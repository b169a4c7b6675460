/*
 * Sent request whose four fields share names with SubscribeMsg fields but use tags 1 to 4 instead
 * of that class's 2, 6, 7 and 8.
 */
using System;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Price.Sent.Subscriptions
{
    [TopMsgTypeTag(PriceMsgIDs.UnsubscribeMsg)]
    public class UnsubscribeMsg : IPriceRequestMsg
    {
        [Tag(1)]
        public SubscriptionType Type;

        [Tag(2)]
        public int SubscriptionID;
        
        [Tag(3)]        
        public int ContractID;
        
        [Tag(4)]
        public bool IgnoreSessionBoundaries;
    }
}
