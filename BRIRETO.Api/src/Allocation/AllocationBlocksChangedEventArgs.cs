/*
 * Event data for IAllocationApi.AllocationBlocksChanged. It holds the list of block templates
 * exactly as passed in, without a null check.
 */
using System.Collections.Generic;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Allocation
{
    public sealed class AllocationBlocksChangedEventArgs : GFApiEventArgs
    {
        public AllocationBlocksChangedEventArgs(IReadOnlyList<AllocationBlockTemplate> allocationBlockTemplates)
        {
            AllocationBlockTemplates = allocationBlockTemplates;
        }
        public IReadOnlyList<AllocationBlockTemplate> AllocationBlockTemplates { get; }
    }
}
