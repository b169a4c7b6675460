using BRIRETO.Api.Contracts;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Contracts.Volatilities
{
    internal interface IContractVolatilities
    {
        bool IsSubscribed { get; set; }
        IReadOnlyList<ContractVolatility> Get();

        ContractVolatility AddOrUpdate(ContractVolatility volatility);
    }
}
