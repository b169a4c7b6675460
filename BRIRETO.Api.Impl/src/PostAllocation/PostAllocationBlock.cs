/*
 * Holds an allocation rule together with its items, exactly as passed in; the code that handles
 * received post-allocation messages builds one of these.
 */
using System.Collections.Generic;
using BRIRETO.Api.PostAllocation;
using BRIRETO.Api.Values.PostAlloc;

namespace BRIRETO.Api.Impl.PostAllocation
{
    public class PostAllocationBlock : IPostAllocationBlock
    {
        public PostAllocationRule Rule { get; }
        public IReadOnlyList<IPostAllocationBlockItem> Items { get; }

        public PostAllocationBlock(PostAllocationRule allocationRule, IReadOnlyList<IPostAllocationBlockItem> items)
        {
            Rule = allocationRule;
            Items = items;
        }
    }
}
