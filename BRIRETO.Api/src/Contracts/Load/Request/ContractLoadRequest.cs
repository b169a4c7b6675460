/*
 * An immutable contract load request: how many results to return, how many to skip, a filter
 * expression and an optional grouping.
 */
using System;

using BRIRETO.Api.Contracts.Load.Expression;

namespace BRIRETO.Api.Contracts.Load.Request
{
    public sealed class ContractLoadRequest
    {
        public const int MinResultCount = 1;

        public const int MaxResultCount = 1000;

        /// <summary>
        /// Passes null for the group description, so the request carries no grouping.
        /// </summary>
        public ContractLoadRequest(int resultCount, int skipCount, IContractLoadExpression expression)
            : this(resultCount, skipCount, expression, null)
        {
        }

        public ContractLoadRequest(
            int resultCount,
            int skipCount,
            IContractLoadExpression expression,
            IContractLoadGroupDescription groupDescription)
        {
            // The range is inclusive: 1 and 1000 pass, while 0 or 1001 throw
            // InvalidOperationException rather than an argument exception. Expression and grouping
            // may both be null.
            if (resultCount < MinResultCount || resultCount > MaxResultCount) {
                throw new InvalidOperationException($"{nameof(resultCount)} must be >= {MinResultCount} and <= {MaxResultCount}");
            }
            if (skipCount < 0) {
                throw new InvalidOperationException($"{nameof(skipCount)} must be >= 0");
            }

            ResultCount = resultCount;
            SkipCount = skipCount;
            Expression = expression;
            GroupDescription = groupDescription;
        }

        public int ResultCount { get; }

        public int SkipCount { get; }

        public IContractLoadExpression Expression { get; }

        public IContractLoadGroupDescription GroupDescription { get; }
    }
}
