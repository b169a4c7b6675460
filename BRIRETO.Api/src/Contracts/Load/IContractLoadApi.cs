/*
 * Sends a contract load request and returns its request ID; responses are raised through
 * ContractLoadReceived.
 */
using BRIRETO.Api.Contracts.Load.Request;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts.Load
{
    public interface IContractLoadApi
    {
        event GFApiEventHandler<ContractLoadResponseEventArgs> ContractLoadReceived;

        ContractLoadRequestID Request(ContractLoadRequest request);
    }
}
