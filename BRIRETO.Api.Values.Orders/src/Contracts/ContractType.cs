namespace BRIRETO.Api.Values.Contracts
{
    public enum ContractType
    {
        Electronic,
        Pit,
        SBS,
        Routed,
        Base,
        Composite,
        Original,
        Future,
        Equity,
        Normal
    }
}
