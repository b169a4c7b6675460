/*
 * Takes base contract messages and contract messages in one call. It returns the Contract objects
 * it produced as a single read-only list.
 */
using BRIRETO.Api.Contracts;
using System.Collections.Generic;
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.Api.Msgs.Contracts.Base;

namespace BRIRETO.Api.Impl.Contracts
{
    internal interface IStoreContracts
    {
        IReadOnlyList<Contract> Store(IEnumerable<BaseContractMsg> baseContractMsgs, 
            IEnumerable<ContractMsg> contractMsgs);
    }
}
