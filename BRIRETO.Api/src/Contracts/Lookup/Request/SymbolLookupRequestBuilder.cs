/*
 * Collects symbol lookup settings through chained With calls and creates a SymbolLookupRequest in
 * Build. Each text field has two setters: one takes a ready TextSearch, and the other builds one
 * from a string and a mode and then calls the first. A later call for the same field replaces the
 * earlier value.
 */
using BRIRETO.Api.Contracts.Criteria;
using BRIRETO.Api.Contracts.Lookup.Expression;
using BRIRETO.Api.Values.Contracts.Lookup;

namespace BRIRETO.Api.Contracts.Lookup.Request
{
    public sealed class SymbolLookupRequestBuilder
    {
        #region Private Fields

        /// <summary>
        /// Starts at one result so Build succeeds with no calls; the count is checked against the
        /// range 1 to 50 only in Build.
        /// </summary>
        private int _resultCount = SymbolLookupRequest.MinResultCount;

        private TextSearch _symbol;

        private TextSearch _description;

        private TextSearch _baseSymbol;

        private ISymbolLookupExpression _expression;

        #endregion
     
        public SymbolLookupRequest Build()
        {
            return new SymbolLookupRequest(_resultCount, _symbol, _description, _baseSymbol, _expression);
        }

        public SymbolLookupRequestBuilder WithResultCount(int resultCount)
        {
            _resultCount = resultCount;
            return this;
        }

        /// <summary>
        /// Because the TextSearch is created here, a null string or one longer than 256 characters
        /// throws at this call rather than in Build.
        /// </summary>
        public SymbolLookupRequestBuilder WithSymbol(string symbol, TextSearchMode mode)
        {
            return WithSymbol(new TextSearch(symbol, mode));
        }

        public SymbolLookupRequestBuilder WithSymbol(TextSearch symbolTextSearch)
        {
            _symbol = symbolTextSearch;
            return this;
        }

        public SymbolLookupRequestBuilder WithDescription(string description, TextSearchMode mode)
        {
            return WithDescription(new TextSearch(description, mode));
        }

        public SymbolLookupRequestBuilder WithDescription(TextSearch symbolTextSearch)
        {
            _description = symbolTextSearch;
            return this;
        }

        public SymbolLookupRequestBuilder WithBaseSymbol(string baseSymbol, TextSearchMode mode)
        {
            return WithBaseSymbol(new TextSearch(baseSymbol, mode));
        }

        public SymbolLookupRequestBuilder WithBaseSymbol(TextSearch symbolTextSearch)
        {
            _baseSymbol = symbolTextSearch;
            return this;
        }

        public SymbolLookupRequestBuilder WithExpression(ISymbolLookupExpression expression)
        {
            _expression = expression;
            return this;
        }
    }
}
