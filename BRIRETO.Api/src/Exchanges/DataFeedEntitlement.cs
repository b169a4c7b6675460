/*
 * Immutable record tying an exchange to an entitlement type and a subscription type. Unlike the
 * Exchange constructor's own checks, nothing here is null-checked, so a null exchange is stored as
 * given.
 */
using BRIRETO.Api.Values.Config;
using System;

namespace BRIRETO.Api.Exchanges
{
    public sealed class DataFeedEntitlement
    {
        public DataFeedEntitlement(Exchange exchange, DataFeedEntitlementType type,
            DataFeedEntitlementSubscriptionType subscriptionType)
        {
            Exchange = exchange;
            Type = type;
            SubscriptionType = subscriptionType;
        }

        public Exchange Exchange { get; }
        public DataFeedEntitlementType Type { get; }
        public DataFeedEntitlementSubscriptionType SubscriptionType { get; }
    }
}
