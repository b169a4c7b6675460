/*
 * Event data for a post-allocation outcome: the order, its contract, the allocation block and the
 * validation result. None of the four values is null-checked, so any reference-typed one may
 * arrive null as far as this constructor is concerned.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.PostAlloc;

namespace BRIRETO.Api.PostAllocation
{
    public sealed class PostAllocationEventArgs : GFApiEventArgs
    {
        public PostAllocationEventArgs(
            IOrder order,
            IContract contract,
            IPostAllocationBlock allocationBlock,
            PostAllocationValidationResult result)
        {
            Order = order;
            Contract = contract;
            AllocationBlock = allocationBlock;
            Result = result;
        }

        public IOrder Order { get; }
        public IContract Contract { get; }
        public IPostAllocationBlock AllocationBlock { get; }
        public PostAllocationValidationResult Result { get; }
    }
}
