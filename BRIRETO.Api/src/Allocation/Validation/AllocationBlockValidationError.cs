/*
 * Base type for the errors IAllocationApi.Validate returns, built on ValidationError.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Allocation.Validation
{
    public abstract class AllocationBlockValidationError : ValidationError
    {
    }
}
