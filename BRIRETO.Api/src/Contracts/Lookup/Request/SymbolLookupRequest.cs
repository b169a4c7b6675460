/*
 * An immutable symbol lookup request: a result count, optional text matches on symbol, description
 * and base symbol, and an optional criteria expression.
 */
using System;

using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Lookup.Expression;

namespace BRIRETO.Api.Contracts.Lookup.Request
{
    public sealed class SymbolLookupRequest
    {
        public const int MinResultCount = 1;

        public const int MaxResultCount = 50;

        public SymbolLookupRequest(
            int resultCount,
            TextSearch symbol,
            TextSearch description,
            TextSearch baseSymbol,
            ISymbolLookupExpression expression)
        {
            // Each bound has its own message. Counts from 1 to 50 inclusive pass, so 0 and 51 each
            // throw InvalidOperationException. No text match or expression is required, and any of
            // them may be null.
            if (resultCount < MinResultCount) {
                throw new InvalidOperationException($"{nameof(resultCount)} must be >= {MinResultCount}");
            }
            if (resultCount > MaxResultCount) {
                throw new InvalidOperationException($"{nameof(resultCount)} must be <= {MaxResultCount}");
            }

            ResultCount = resultCount;
            Symbol = symbol;
            Description = description;
            BaseSymbol = baseSymbol;
            Expression = expression;
        }

        public int ResultCount { get; }

        public TextSearch Symbol { get; }

        public TextSearch Description { get; }

        public TextSearch BaseSymbol { get; }

        public ISymbolLookupExpression Expression { get; }
    }
}
