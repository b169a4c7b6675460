/*
 * Exposes PostAllocationReceived, delivered with PostAllocationEventArgs through
 * GFApiEventHandler.
 */
using BRIRETO.Api.PostAllocation;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IPostAllocationReceivedEvent
    {
        event GFApiEventHandler<PostAllocationEventArgs> PostAllocationReceived;
    }
}
