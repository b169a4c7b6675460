/*
 * Validation error for a symbol lookup expression tree with more than 16 nodes; the message is
 * built from the same constant.
 */
using BRIRETO.Api.Contracts.Lookup.Expression;

namespace BRIRETO.Api.Contracts.Lookup.Validation
{
    public sealed class ExpressionTooLargeError : SymbolLookupCriteriaValidationError
    {
        public const int MaxExpressionNodeCount = 16;

        public override string Message => $"The {nameof(ISymbolLookupExpression)} tree must have <= {MaxExpressionNodeCount} nodes.";
    }
}
