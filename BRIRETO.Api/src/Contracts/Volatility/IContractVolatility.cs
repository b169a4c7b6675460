/*
 * Volatility figures for one symbol: calculation period, volatility, threshold and price change as
 * a value and a percent. It also carries the last update time and default and validity flags.
 */
using System;

namespace BRIRETO.Api.Contracts.Volatility
{
    public interface IContractVolatility
    {
        string Symbol { get; }
        bool IsDefault { get; }
        int CalculationPeriod { get; }
        double Volatility { get; }
        double Threshold { get; }
        double PriceChange { get; }
        double PriceChangePercent { get; }
        DateTime LastUpdate { get; }
        bool IsValid { get; }
    }
}
