/*
 * Event data pairing a contract load request ID with the list of contracts returned for it, so a
 * handler can tell which request the list answers.
 */
using System.Collections.Generic;

using BRIRETO.Api.Contracts.Load.Request;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts.Load
{
    public sealed class ContractLoadResponseEventArgs : GFApiEventArgs
    {
        public ContractLoadResponseEventArgs(ContractLoadRequestID requestID, IReadOnlyList<IContract> contracts)
        {
            RequestID = requestID;
            Contracts = contracts;
        }

        public ContractLoadRequestID RequestID { get; }

        public IReadOnlyList<IContract> Contracts { get; }
    }
}
