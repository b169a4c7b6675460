/*
 * Applies a received allocation block message and returns either string errors or Unit on success.
 */
using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Impl.Orders;

namespace BRIRETO.Api.Impl.Allocation
{
    internal interface IProcessAllocationBlock
    {
        LanguageExt.Validation<string, LanguageExt.Unit> Process(AllocationBlockMsg allocationBlockMsg);
    }
}
