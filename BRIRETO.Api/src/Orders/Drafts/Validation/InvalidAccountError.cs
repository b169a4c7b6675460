/*
 * Validation error for an order draft whose account ID matches no account, naming the field
 * AccountID and embedding the ID in its message.
 */
using BRIRETO.Api.Accounts;

namespace BRIRETO.Api.Orders.Drafts.Validation
{
    /// <summary>
    /// Describes an invalid(non-existing) account ID
    /// </summary>
    public sealed class InvalidAccountError : OrderDraftValidationError
    {
        public InvalidAccountError(AccountID accountID)
        {
            AccountID = accountID;
        }

        public AccountID AccountID { get; }

        public override string Message => string.Format("No account exists with ID {0}", AccountID);

        public override string FieldName => "AccountID";
    }
}
