/*
 * Checks one allocation block template and returns every validation error it finds as a list.
 */
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Allocation.Validation;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Allocation.Validation
{
    internal interface IValidateAllocationBlockTemplate
    {
        IReadOnlyList<AllocationBlockValidationError> Validate(AllocationBlockTemplate allocationBlock);
    }
}
