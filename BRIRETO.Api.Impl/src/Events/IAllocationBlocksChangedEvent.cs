/*
 * Exposes AllocationBlocksChanged, delivered with AllocationBlocksChangedEventArgs through
 * GFApiEventHandler.
 */
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IAllocationBlocksChangedEvent
    {
        event GFApiEventHandler<AllocationBlocksChangedEventArgs> AllocationBlocksChanged;
    }
}
