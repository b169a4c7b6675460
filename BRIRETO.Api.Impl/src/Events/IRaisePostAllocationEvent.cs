/*
 * Raises a post-allocation event for an order and contract, with the allocation block and its
 * PostAllocationValidationResult.
 */
using BRIRETO.Api.Orders;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.PostAllocation;
using BRIRETO.Api.Values.PostAlloc;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaisePostAllocationEvent
    {
        void Raise(IOrder order, IContract contract, IPostAllocationBlock allocationBlock,
            PostAllocationValidationResult result);
    }
}
