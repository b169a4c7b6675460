/*
 * Holds base contracts, read as a whole list or one at a time by BaseContractID or name. Single
 * lookups return Option because they can miss. ContainsKey tests an ID without fetching it.
 */
using BRIRETO.Api.Contracts.Base;
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts.Base
{
    internal interface IBaseContracts
    {
        IReadOnlyList<BaseContract> Get();

        Option<BaseContract> Get(BaseContractID id);

        Option<BaseContract> Get(string name);

        void Add(BaseContract baseContract);

        bool ContainsKey(BaseContractID id);

        void Clear();
    }
}
