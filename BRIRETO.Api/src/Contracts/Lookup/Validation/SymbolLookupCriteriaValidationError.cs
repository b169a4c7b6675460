/*
 * Base for symbol lookup validation errors; its protected constructor lets only derived types be
 * created.
 */
using System.Linq;

using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts.Lookup.Validation
{
    public abstract class SymbolLookupCriteriaValidationError : ValidationError
    {
        protected SymbolLookupCriteriaValidationError()
        {
        }
    }
}
