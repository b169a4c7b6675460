/*
 * One read-only allocation line: an account, an external account, a lot count and a price.
 */
using BRIRETO.Api.Accounts;

namespace BRIRETO.Api.PostAllocation
{
    public interface IPostAllocationBlockItem
    {
        IAccount Account { get; }
        
        ExternalAccount ExternalAccount { get; }
        
        int Lots { get; }

        double AllocationPrice { get; }
    }
}
