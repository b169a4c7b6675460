namespace BRIRETO.Api.Values.Contracts.Lookup
{
    public enum SymbolLookupCriteriaLockingType
    {
        None,
        Locked,
        Unlocked
    }
}
