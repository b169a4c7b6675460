/*
 * Read-only post allocation block: a rule plus a list of allocation items.
 */
using BRIRETO.Api.Values.PostAlloc;
using System.Collections.Generic;

namespace BRIRETO.Api.PostAllocation
{
    public interface IPostAllocationBlock
    {
        PostAllocationRule Rule { get; }
        
        IReadOnlyList<IPostAllocationBlockItem> Items { get; }
    }
}
