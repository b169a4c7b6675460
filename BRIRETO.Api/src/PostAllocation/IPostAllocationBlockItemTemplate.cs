/*
 * Input-side allocation item: the account as an AccountID and the external account as a template,
 * plus lots and price.
 */
using BRIRETO.Api.Accounts;

namespace BRIRETO.Api.PostAllocation
{
    public interface IPostAllocationBlockItemTemplate
    {
        AccountID AccountID { get; }

        ExternalAccountTemplate ExternalAccount { get; }

        int Lots { get; }

        double AllocationPrice { get; }
    }
}
