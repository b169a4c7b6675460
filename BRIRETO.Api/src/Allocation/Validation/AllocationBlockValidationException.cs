/*
 * Wraps a list of allocation block validation errors in one exception whose message joins each
 * error's Message.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Allocation.Validation
{
    public sealed class AllocationBlockValidationException : ValidationException
    {
        /// <summary>
        /// Messages are joined with Environment.NewLine, so errors A and B give "A", a newline,
        /// then "B". Aggregate has no seed, so an empty list throws InvalidOperationException.
        /// </summary>
        public AllocationBlockValidationException(IReadOnlyList<AllocationBlockValidationError> validationErrors) : base(validationErrors.Select(e => e.Message).Aggregate((a, b) => a + System.Environment.NewLine + b))
        {
            ValidationErrors = validationErrors;
        }

        public IReadOnlyList<AllocationBlockValidationError> ValidationErrors { get; }
    }
}
