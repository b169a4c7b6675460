namespace BRIRETO.Api.Values.Contracts.Lookup
{
    public enum TextSearchMode
    {
        Exact,
        StartsWith,
        Contains,
        Synonym
    }
}
