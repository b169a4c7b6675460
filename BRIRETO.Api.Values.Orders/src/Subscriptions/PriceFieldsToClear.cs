using System;

namespace BRIRETO.Api.Values.Subscriptions
{
    [Flags]
    public enum PriceFieldsToClear
    {
        None = 0,
        BidPrice = 1,
        BidVol = 2,
        AskPrice = 4,
        AskVol = 8
    }
}
