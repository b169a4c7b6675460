/*
 * Describes one requested allocation line before account lookup: lots and a price for either an
 * internal account ID or an external account template.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.PostAllocation;

namespace BRIRETO.Api.Impl.PostAllocation.Blocks
{
    internal class PostAllocationBlockItemTemplate : IPostAllocationBlockItemTemplate
    {
        public int Lots { get; }
        public AccountID AccountID { get; }
        public ExternalAccountTemplate ExternalAccount { get; }
        public double AllocationPrice { get; }

        /// <summary>
        /// Each two-argument constructor sets the other account kind to null, so the caller picks
        /// one kind.
        /// </summary>
        internal PostAllocationBlockItemTemplate(ExternalAccountTemplate externalAccount, int lots, double allocationPrice)
            : this(null, externalAccount, lots, allocationPrice)
        {
        }

        internal PostAllocationBlockItemTemplate(AccountID accountID, int lots, double allocationPrice)
            : this(accountID, null, lots, allocationPrice)
        {
        }

        /// <summary>
        /// Nothing here checks that exactly one account is set; the PostAllocationBlockItem
        /// constructor throws on both or neither when the template is resolved.
        /// </summary>
        internal PostAllocationBlockItemTemplate(AccountID accountID, ExternalAccountTemplate extAccount, int lots, double allocationPrice)
        {
            AccountID = accountID;
            ExternalAccount = extAccount;
            Lots = lots;
            AllocationPrice = allocationPrice;
        }
    }
}
