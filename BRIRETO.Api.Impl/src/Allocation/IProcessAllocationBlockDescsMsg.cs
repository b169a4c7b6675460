/*
 * Handles a message that carries allocation block descriptions.
 */
using BRIRETO.Api.Msgs.Order.Received.Accounts;

namespace BRIRETO.Api.Impl.Allocation
{
    internal interface IProcessAllocationBlockDescsMsg
    {
        void Process(AllocationBlockDescsMsg msg);
    }
}
