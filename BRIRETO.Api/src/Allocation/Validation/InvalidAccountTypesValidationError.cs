/*
 * Reports that the block's accounts include an invalid AccountType, using a fixed message.
 */
namespace BRIRETO.Api.Allocation.Validation
{
    public sealed class InvalidAccountTypesValidationError : AllocationBlockValidationError
    {
        public override string Message => "Accounts contain invalid AccountType";
    }
}
