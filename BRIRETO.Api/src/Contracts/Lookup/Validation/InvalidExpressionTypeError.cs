/*
 * Validation error for an expression of a type that is not accepted. The offending type is kept in
 * ActualType but is not included in the message.
 */
using System;

namespace BRIRETO.Api.Contracts.Lookup.Validation
{
    public sealed class InvalidExpressionTypeError : SymbolLookupCriteriaValidationError
    {
        public InvalidExpressionTypeError(Type type)
        {
            ActualType = type;
        }

        public Type ActualType { get; }

        public override string Message => "Expression must be of type ISymbolLookupCriterion or SymbolLookupExpressionNode";
    }
}
