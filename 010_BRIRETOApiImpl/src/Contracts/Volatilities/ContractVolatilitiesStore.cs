using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Api.Impl.Contracts.Volatilities
{
    /// <summary>The latest volatility of each symbol, in arrival order, and whether the client is subscribed.</summary>
    internal class ContractVolatilitiesStore : IContractVolatilities
    {
        private readonly Dictionary<string, ContractVolatility> _volatilities =
            new Dictionary<string, ContractVolatility>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _order = new List<string>();

        public bool IsSubscribed { get; set; }

        public IReadOnlyList<ContractVolatility> Get() => _order.Select(s => _volatilities[s]).ToList();

        public ContractVolatility AddOrUpdate(ContractVolatility volatility)
        {
            if (!_volatilities.ContainsKey(volatility.Symbol))
                _order.Add(volatility.Symbol);
            _volatilities[volatility.Symbol] = volatility;
            return volatility;
        }
    }
}
