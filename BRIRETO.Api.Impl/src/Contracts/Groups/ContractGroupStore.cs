/*
 * Keeps contract groups in memory under both their ID and their name, so a lookup by either key
 * finds the same group.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts.Groups;
using BRIRETO.Api.Impl.Utils.Structures;
using LanguageExt;

namespace BRIRETO.Api.Impl.Contracts.Groups;

internal class ContractGroupStore : IContractGroups
{
   private readonly IDoubleKeyedDictionary<ContractGroupID,string,ContractGroup> _contractGroups = new DoubleKeyedDictionary<ContractGroupID,string,ContractGroup>();

   public IReadOnlyList<ContractGroup> Get()
   {
      // Returns a new list, so later Add or Clear calls do not change a list already handed out.
      return _contractGroups.Values.ToList();
   }

   public Option<ContractGroup> Get(ContractGroupID id) => _contractGroups.Get(id);

   public Option<ContractGroup> Get(string name) => _contractGroups.Get(name);

   public void Clear()
   {
      _contractGroups.Clear();
   }

   public void Add(ContractGroup contractGroup)
   {
      _contractGroups.Set(contractGroup.ID, contractGroup.Name, contractGroup);
   }
}
