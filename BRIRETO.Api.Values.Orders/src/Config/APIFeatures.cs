using System;

namespace BRIRETO.Api.Values.Config
{
    [Flags]
    public enum APIFeatures
    {
        None = 0,
        PlaidAggregation = 1,
        CashMgmt = 2,
        Futures2FAClient = 4,
        All = PlaidAggregation | CashMgmt | Futures2FAClient
    }
}
