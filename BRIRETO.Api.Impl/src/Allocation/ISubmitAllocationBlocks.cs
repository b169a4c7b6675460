/*
 * Submits a list of allocation block templates as one batch.
 */
using BRIRETO.Api.Allocation;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Allocation
{
    internal interface ISubmitAllocationBlocks
    {
        void Submit(IReadOnlyList<AllocationBlockTemplate> allocationBlocks);
    }
}
