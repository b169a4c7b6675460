/*
 * Hands out a ContractLoadRequestID on each call to GetNext.
 */
using BRIRETO.Api.Contracts.Load.Request;

namespace BRIRETO.Api.Impl.Contracts.Load
{
    internal interface IGetNextContractLoadRequestID
    {
        ContractLoadRequestID GetNext();
    }
}
