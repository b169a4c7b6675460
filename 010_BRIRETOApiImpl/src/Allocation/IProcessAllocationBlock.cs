using BRIRETO.Api.Msgs.Order.Received.Accounts;
using BRIRETO.Api.Impl.Orders;

namespace BRIRETO.Api.Impl.Allocation
{
    using Validation = LanguageExt.Validation<string, LanguageExt.Unit>;

    internal interface IProcessAllocationBlock
    {
        Validation Process(AllocationBlockMsg allocationBlockMsg);
    }
}
