/*
 * Handles a received ContractLoadResponseMsg through a single void Process call.
 */
using BRIRETO.Api.Msgs.Order.Received.Contracts;

namespace BRIRETO.Api.Impl.Contracts.Load
{
    internal interface IProcessContractLoadResponse
    {
        void Process(ContractLoadResponseMsg msg);
    }
}
