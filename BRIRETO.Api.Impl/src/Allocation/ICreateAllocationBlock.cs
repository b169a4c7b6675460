/*
 * Builds an AllocationBlock either from a client-side template or from a received allocation block
 * message.
 */
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Allocation;

namespace BRIRETO.Api.Impl.Allocation
{
    internal interface ICreateAllocationBlock
    {
        AllocationBlock Create(AllocationBlockTemplate template);
        AllocationBlock Create(AllocationBlockMsg allocationBlockMsg);
    }
}
