/*
 * Fills in allocation block descriptions from a list of description messages.
 */
using BRIRETO.Api.Msgs.Allocation.Desc;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Allocation
{
    internal interface IFillAllocationBlockDescriptions
    {
        void Fill(IReadOnlyList<AllocationBlockDescMsg> allocationBlockMsgs);
    }
}
