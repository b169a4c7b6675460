using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Contracts.Volatilities
{
    /// <summary>One volatility per symbol, in arrival order, updated in place by each message; and whether the client is subscribed.</summary>
    internal class ContractVolatilitiesStore : IContractVolatilities
    {
        private readonly Dictionary<string, ContractVolatility> _volatilities =
            new Dictionary<string, ContractVolatility>(StringComparer.OrdinalIgnoreCase);
        private readonly List<string> _order = new List<string>();

        public bool IsSubscribed { get; set; }

        public IReadOnlyList<ContractVolatility> Get() => _order.Select(s => _volatilities[s]).ToList();

        public ContractVolatility AddOrUpdate(ContractVolatilityMsg msg)
        {
            if (_volatilities.TryGetValue(msg.EleSymbol, out var volatility))
            {
                volatility.Update(msg);
                return volatility;
            }
            _order.Add(msg.EleSymbol);
            return _volatilities[msg.EleSymbol] = new ContractVolatility(msg);
        }
    }
}
