/*
 * Handles a received ContractResponseMsg; because Process is void, its effects show only as side
 * effects.
 */
using BRIRETO.Api.Msgs.Order.Received.Contracts;

namespace BRIRETO.Api.Impl.Contracts
{
    internal interface IProcessContractResponse
    {
        void Process(ContractResponseMsg responseMsg);
    }
}
