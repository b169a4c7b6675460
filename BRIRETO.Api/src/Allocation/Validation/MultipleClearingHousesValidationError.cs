/*
 * Reports a block whose accounts span more than one clearing house, using a fixed message.
 */
namespace BRIRETO.Api.Allocation.Validation
{
    public sealed class MultipleClearingHousesValidationError : AllocationBlockValidationError
    {
        public override string Message => "All accounts must belong to the same clearing house";
    }
}
