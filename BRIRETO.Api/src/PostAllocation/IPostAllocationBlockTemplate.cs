/*
 * Input-side allocation block given to posting and validation calls: a rule plus item templates.
 */
using BRIRETO.Api.Values.PostAlloc;
using System.Collections.Generic;

namespace BRIRETO.Api.PostAllocation
{
    public interface IPostAllocationBlockTemplate
    {
        PostAllocationRule Rule { get; }
        
        IReadOnlyList<IPostAllocationBlockItemTemplate> Items { get; }
    }
}
