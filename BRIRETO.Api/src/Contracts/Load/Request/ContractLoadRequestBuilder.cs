/*
 * Collects contract load request settings through chained With calls and creates a
 * ContractLoadRequest in Build, where all range checks happen.
 */
using BRIRETO.Api.Contracts.Load.Expression;

namespace BRIRETO.Api.Contracts.Load.Request
{
    public sealed class ContractLoadRequestBuilder
    {
        #region Private Fields

        /// <summary>
        /// Defaults to one result and no skipping, so Build succeeds even with no calls; an
        /// expression that is never set stays null.
        /// </summary>
        private int _resultCount = ContractLoadRequest.MinResultCount;

        private int _skipCount = 0;

        private IContractLoadExpression _expression;

        private IContractLoadGroupDescription _groupDescription;

        #endregion

        public ContractLoadRequest Build()
        {
            return new ContractLoadRequest(_resultCount, _skipCount, _expression, _groupDescription);
        }

        /// <summary>
        /// Any value is stored here; a value outside 1 to 1000, such as 5000, throws only later, in
        /// Build.
        /// </summary>
        public ContractLoadRequestBuilder WithResultCount(int resultCount)
        {
            _resultCount = resultCount;
            return this;
        }

        public ContractLoadRequestBuilder WithSkipCount(int skipCount)
        {
            _skipCount = skipCount;
            return this;
        }

        public ContractLoadRequestBuilder WithExpression(IContractLoadExpression expression)
        {
            _expression = expression;
            return this;
        }

        public ContractLoadRequestBuilder WithGroupDescription(IContractLoadGroupDescription group)
        {
            _groupDescription = group;
            return this;
        }
    }
}
