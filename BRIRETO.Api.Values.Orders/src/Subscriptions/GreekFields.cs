using System;

namespace BRIRETO.Api.Values.Subscriptions
{
    [Flags]
    public enum GreekFields
    {
        None = 0,
        Delta = 1,
        Gamma = 2,
        Theta = 4,
        Vega = 8,
        Rho = 16,
        TheoreticalPrice = 32,
        ImpliedVolatility = 64,
        MarketInterpolatedVolatility = 128
    }
}
