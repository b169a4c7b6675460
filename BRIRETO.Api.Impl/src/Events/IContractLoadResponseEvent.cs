/*
 * Exposes ContractLoadReceived, a name that differs from the interface's, carrying
 * ContractLoadResponseEventArgs.
 */
using BRIRETO.Api.Contracts.Load;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IContractLoadResponseEvent
    {
        event GFApiEventHandler<ContractLoadResponseEventArgs> ContractLoadReceived;
    }
}
