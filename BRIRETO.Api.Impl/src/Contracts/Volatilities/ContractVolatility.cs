using System;
using BRIRETO.Api.Contracts.Volatility;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Contracts.Volatilities
{
    /// <summary>The volatility quote of one symbol (heat map), as the price server last sent it.</summary>
    internal class ContractVolatility : IContractVolatility
    {
        public ContractVolatility(ContractVolatilityMsg msg)
        {
            Update(msg);
        }

        internal void Update(ContractVolatilityMsg msg)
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

        public string Symbol { get; private set; }
        public bool IsDefault { get; private set; }
        public int CalculationPeriod { get; private set; }
        public double Volatility { get; private set; }
        public double Threshold { get; private set; }
        public double PriceChange { get; private set; }
        public double PriceChangePercent { get; private set; }
        public DateTime LastUpdate { get; private set; }
        public bool IsValid { get; private set; }
    }
}
