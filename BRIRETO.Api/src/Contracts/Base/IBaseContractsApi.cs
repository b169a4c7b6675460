/*
 * Lists base contracts or finds one by BaseContractID or by symbol.
 */
using System.Collections.Generic;

namespace BRIRETO.Api.Contracts.Base
{
    public interface IBaseContractsApi
    {
        IReadOnlyList<IBaseContract> Get();
        IBaseContract Get(BaseContractID id);
        IBaseContract Get(string symbol);
    }
}
