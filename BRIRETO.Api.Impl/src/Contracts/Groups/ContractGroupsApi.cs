/*
 * Gives public read access to contract groups by unwrapping the store's Option results.
 */
using System.Collections.Generic;
using BRIRETO.Api.Contracts.Groups;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.Contracts.Groups;

internal class ContractGroupsApi : IContractGroupsApi
{
   private readonly IContractGroups _contractGroups;

   public ContractGroupsApi(IContractGroups contractGroups)
   {
      _contractGroups = contractGroups;
   }

   public IReadOnlyList<ContractGroup> Get() => _contractGroups.Get();

   /// <summary>
   /// ValueUnsafe returns null when no group has this name.
   /// </summary>
   public ContractGroup Get(string name) => _contractGroups.Get(name).ValueUnsafe();
}
