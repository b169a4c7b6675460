/*
 * Raises an allocation blocks change with a read-only list of AllocationBlockTemplate values.
 */
using BRIRETO.Api.Allocation;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseAllocationBlocksChangedEvent
    {
        void Raise(IReadOnlyList<AllocationBlockTemplate> allocationBlockTemplates);
    }
}
