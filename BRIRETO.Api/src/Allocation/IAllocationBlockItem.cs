/*
 * One account in an allocation block, together with its lot count.
 */
using BRIRETO.Api.Accounts;

namespace BRIRETO.Api.Allocation
{
    public interface IAllocationBlockItem
    {
        IAccount Account { get; }
        int Lots { get; }
    }
}
