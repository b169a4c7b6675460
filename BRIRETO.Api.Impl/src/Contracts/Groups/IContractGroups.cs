/*
 * Holds contract groups, read as a full list or one at a time by ContractGroupID or name, where a
 * miss gives None. Clear and Add change the held set.
 */
using BRIRETO.Api.Contracts.Groups;
using System.Collections.Generic;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts.Groups
{
    internal interface IContractGroups
    {
        IReadOnlyList<ContractGroup> Get();
        Option<ContractGroup> Get(ContractGroupID id);
        Option<ContractGroup> Get(string name);
        void Clear();
        void Add(ContractGroup contractGroup);
    }
}
