namespace BRIRETO.Api.Values.Contracts.Lookup
{
    public enum SymbolLookupCriteriaOptionType
    {
        None,
        Call,
        Put,
        Both
    }
}
