/*
 * Defines two order draft validation errors tied to an account ID: one for an allocation block
 * account that is not a wash account, one for an invalid account ID inside allocation block items.
 * Each rebuilds its message from the stored ID whenever Message is read.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;

namespace BRIRETO.Api.Orders.Drafts.Validation
{
    /// <summary>
    /// Describes invalid wash accounts for allocatable block order
    /// </summary>
    public sealed class AllocationBlockAccountMustBeWashError : OrderDraftValidationError
    {
        public AllocationBlockAccountMustBeWashError(AccountID accountID)
        {
            AccountID = accountID;
        }

        public AccountID AccountID { get; }

        public override string Message => string.Format("{0} ID {1} must be a wash account for it to be used with {2}", nameof(IAccount), AccountID, nameof(IAllocationBlock));

        public override string FieldName => nameof(AccountID);
    }

    /// <summary>
    /// Describes invalid account IDs in allocation block items
    /// </summary>
    public sealed class InvalidAllocationBlockItemAccountIDError : OrderDraftValidationError
    {
        public InvalidAllocationBlockItemAccountIDError(AccountID accountID)
        {
            AccountID = accountID;
        }

        public AccountID AccountID { get; }

        public override string Message => string.Format("{0} contains invalid Account ID {1}", nameof(IAllocationBlock.Items), AccountID);

        /// <summary>
        /// Reports the field as AllocationBlock rather than AccountID, pointing at the block that
        /// holds the bad item.
        /// </summary>
        public override string FieldName => "AllocationBlock";
    }
}
