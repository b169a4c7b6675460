/*
 * Keeps allocation block templates in memory, keyed by name. Set replaces the whole content, Get
 * returns a list snapshot, and Get by name returns an Option.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Allocation;
using LanguageExt;

namespace BRIRETO.Api.Impl.Allocation
{
    internal class AllocationBlockTemplateStore : IAllocationBlockTemplates
    {
        private readonly IDictionary<string, AllocationBlockTemplate> _allocationBlocks = new Dictionary<string, AllocationBlockTemplate>();

        public IReadOnlyList<AllocationBlockTemplate> Get()
        {
            return _allocationBlocks.Values.ToList();
        }
         
        public Option<AllocationBlockTemplate> Get(string name)
        {
            return _allocationBlocks.Lookup(name);
        }

        public void Set(IReadOnlyList<AllocationBlockTemplate> allocationBlocks)
        {
            // The store is cleared before adding, so the new list fully replaces the old one.
            _allocationBlocks.Clear();
            foreach (AllocationBlockTemplate b in allocationBlocks)
            {
                // If a name repeats, Add throws and leaves only the templates added before it.
                _allocationBlocks.Add(b.Name, b);
            }
        }
    }
}
