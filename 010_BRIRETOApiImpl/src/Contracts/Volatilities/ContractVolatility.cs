using System;
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Contracts.Volatilities
{
    /// <summary>The volatility quote of one symbol (heat map), as the price server sends it.</summary>
    internal class ContractVolatility : IContractVolatility
    {
        public ContractVolatility(ContractVolatilityMsg msg)
        {
            Symbol = msg.EleSymbol;
            IsDefault = msg.IsDefault;
            CalculationPeriod = msg.Period;
            Volatility = msg.Volatility;
            Threshold = msg.Threshold;
            PriceChange = msg.PriceChange;
            PriceChangePercent = msg.PriceChangePercent;
            LastUpdate = msg.LastUpdate;
            IsValid = msg.IsValid;
        }

        public string Symbol { get; }
        public bool IsDefault { get; }
        public int CalculationPeriod { get; }
        public double Volatility { get; }
        public double Threshold { get; }
        public double PriceChange { get; }
        public double PriceChangePercent { get; }
        public DateTime LastUpdate { get; }
        public bool IsValid { get; }
    }
}
