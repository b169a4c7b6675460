/*
 * Exception that gathers symbol lookup validation errors and joins their messages with
 * Environment.NewLine, so errors with messages A and B give A, a newline, then B.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts.Lookup.Validation
{
    public sealed class SymbolLookupCriteriaValidationException : ValidationException
    {
        /// <summary>
        /// Aggregate without a seed throws InvalidOperationException on an empty list, and a null
        /// list throws before the base constructor runs.
        /// </summary>
        public SymbolLookupCriteriaValidationException(IReadOnlyList<SymbolLookupCriteriaValidationError> validationErrors)
            : base(validationErrors.Select(e => e.Message).Aggregate((a, b) => a + Environment.NewLine + b))
        {
            ValidationErrors = validationErrors;
        }

        public IReadOnlyList<SymbolLookupCriteriaValidationError> ValidationErrors { get; }
    }
}
