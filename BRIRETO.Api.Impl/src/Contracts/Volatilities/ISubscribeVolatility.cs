/*
 * Subscribes to volatility for a read-only list of ContractID values in one call.
 */
using BRIRETO.Api.Contracts;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Contracts.Volatilities
{
    internal interface ISubscribeVolatility
    {
        void Subscribe(IReadOnlyList<ContractID> contractIds);
    }
}
