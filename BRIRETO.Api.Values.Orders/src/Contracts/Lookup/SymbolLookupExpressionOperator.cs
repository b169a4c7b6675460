namespace BRIRETO.Api.Values.Contracts.Lookup
{
    public enum SymbolLookupExpressionOperator
    {
        And,
        Or
    }
}
