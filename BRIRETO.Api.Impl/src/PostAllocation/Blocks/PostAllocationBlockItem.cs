/*
 * Holds one resolved line of a post-allocation block: a lot count and a price assigned to either
 * an internal account or an external account.
 */
using System;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.PostAllocation;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Api.Impl.PostAllocation.Blocks
{
    internal class PostAllocationBlockItem : IPostAllocationBlockItem
    {
        public int Lots { get; }
        public IAccount Account { get; }
        public ExternalAccount ExternalAccount { get; }
        public double AllocationPrice { get; }

        internal PostAllocationBlockItem(Option<IAccount> account, Option<ExternalAccount> extAccount, int lots, double allocationPrice)
        {
            // Exactly one of the two accounts must be present; supplying both or neither throws
            // InvalidOperationException, so a null Account marks an external item.
            if (account.IsSome && extAccount.IsSome)
            {
                throw new InvalidOperationException();
            }

            if (account.IsNone && extAccount.IsNone)
            {
                throw new InvalidOperationException();
            }

            // ValueUnsafe gives the absent side its default value.
            Account = account.ValueUnsafe();
            ExternalAccount = extAccount.ValueUnsafe();
            Lots = lots;
            AllocationPrice = allocationPrice;
        }
    }
}
