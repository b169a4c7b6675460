/*
 * Lists contract groups or finds one by name.
 */
using System.Collections.Generic;

namespace BRIRETO.Api.Contracts.Groups
{
    public interface IContractGroupsApi
    {
        IReadOnlyList<ContractGroup> Get();
        ContractGroup Get(string name);
    }
}
