/*
 * One entry of an allocation block template: an account ID and its lot count.
 */
using System;
using BRIRETO.Api.Accounts;

namespace BRIRETO.Api.Allocation
{
    public sealed class AllocationBlockItemTemplate
    {
        public AllocationBlockItemTemplate(AccountID accountID, int lots)
        {
            // Zero or negative lots throw, so every item carries at least one lot; for example,
            // lots = 0 is rejected.
            if (lots <= 0)
                throw new ArgumentOutOfRangeException(nameof(lots));
            AccountID = accountID ?? throw new ArgumentNullException(nameof(accountID));
            Lots = lots;
        }
        public AccountID AccountID { get; }
        public int Lots { get; }
    }
}
