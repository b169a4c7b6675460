/*
 * Sent subscription request naming a subscribe action, a subscription type, a contract, a date
 * range, interval and amount, a SubscriptionID and a continuous-contract rule.
 */
using System;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.ProtoSharp.Tags;
using BRIRETO.Api.Msgs.Contracts.Continuous;

namespace BRIRETO.Api.Msgs.Price.Sent.Subscriptions
{
    [TopMsgTypeTag(PriceMsgIDs.SubscribeMsg)]
    public class SubscribeMsg : IPriceRequestMsg
    {
        [Tag(1)]
        public SubscribeType Subscribe;

        [Tag(2)]
        public SubscriptionType Type;

        [Tag(3)]
        public DateTime StartDate;

        [Tag(4)]
        public DateTime EndDate;

        [Tag(5)]
        public int Interval;

        [Tag(6)]
        public int SubscriptionID;
        
        [Tag(7)]        
        public int ContractID;

        [Tag(8)]
        public bool IgnoreSessionBoundaries;

        [Tag(9)]
        public int Amount;

        [Tag(11)]
        public ContinuousContractRuleMsg ContinuousContractRule;

        /// <summary>
        /// Same type as this class, so requests can nest; a chain ends at a null UnderlyingRequest.
        /// Tag 10 is unused.
        /// </summary>
        [Tag(12)]
        public SubscribeMsg UnderlyingRequest;
    }
}
