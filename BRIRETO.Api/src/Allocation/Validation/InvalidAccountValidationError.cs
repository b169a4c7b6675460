/*
 * Reports that one account ID is not valid.
 */
using BRIRETO.Api.Accounts;

namespace BRIRETO.Api.Allocation.Validation
{
    public sealed class InvalidAccountValidationError : AllocationBlockValidationError
    {
        public InvalidAccountValidationError(AccountID accountID)
        {
            AccountID = accountID;
        }
        public AccountID AccountID { get; }
        /// <summary>
        /// Reads AccountID.Value each time Message is read, so the text always matches the stored
        /// ID.
        /// </summary>
        public override string Message => $"Account ID {AccountID.Value} is not valid";
    }
}
