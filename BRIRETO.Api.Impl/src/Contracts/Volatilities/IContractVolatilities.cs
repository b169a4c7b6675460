/*
 * Holds ContractVolatility entries together with a settable IsSubscribed flag. AddOrUpdate applies
 * a ContractVolatilityMsg and returns the entry it touched.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Contracts.Volatilities
{
    internal interface IContractVolatilities
    {
        bool IsSubscribed { get; set; }
        IReadOnlyList<ContractVolatility> Get();

        ContractVolatility AddOrUpdate(ContractVolatilityMsg msg);
    }
}
