/*
 * Raises a contract load response; the ContractLoadRequestID ties the read-only list of contracts
 * back to its request.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Load.Request;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseContractLoadResponseEvent
    {
        void Raise(ContractLoadRequestID requestID, IReadOnlyList<IContract> contracts);
    }
}
