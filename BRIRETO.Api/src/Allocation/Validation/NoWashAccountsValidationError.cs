/*
 * Reports that no wash accounts exist, using a fixed message.
 */
namespace BRIRETO.Api.Allocation.Validation
{
    public sealed class NoWashAccountsValidationError : AllocationBlockValidationError
    {
        public override string Message => "No wash accounts exist";
    }
}
