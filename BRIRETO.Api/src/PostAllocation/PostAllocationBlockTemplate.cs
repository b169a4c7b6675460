/*
 * Immutable implementation of IPostAllocationBlockTemplate holding an allocation rule and its item
 * templates. The item list is kept by reference and not checked for null.
 */
using BRIRETO.Api.Values.PostAlloc;
using System.Collections.Generic;

namespace BRIRETO.Api.PostAllocation
{
    public sealed class PostAllocationBlockTemplate : IPostAllocationBlockTemplate
    {
        public PostAllocationBlockTemplate(PostAllocationRule allocationRule,
            IReadOnlyList<IPostAllocationBlockItemTemplate> items)
        {
            Rule = allocationRule;
            Items = items;
        }

        public PostAllocationRule Rule { get; }
        public IReadOnlyList<IPostAllocationBlockItemTemplate> Items { get; }
    }
}
