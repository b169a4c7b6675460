using System;

namespace BRIRETO.Api.Values.Subscriptions
{
    [Flags]
    public enum ImpliedVolatilityFields
    {
        None = 0,
        Market = 1,
        Bid = 2,
        Ask = 4,
        MarketInterpolated = 8,
        BidInterpolated = 16,
        AskInterpolated = 32
    }
}
