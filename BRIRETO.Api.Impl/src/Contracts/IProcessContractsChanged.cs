/*
 * Handles a received ContractsChangedMsg through a single void Process call.
 */
using BRIRETO.Api.Msgs.Order.Received.Contracts;

namespace BRIRETO.Api.Impl.Contracts
{
    internal interface IProcessContractsChanged
    {
        void Process(ContractsChangedMsg contractsChangedMsg);
    }
}
