namespace BRIRETO.Api.Values.Contracts
{
    public enum ExpirationType
    {
        Regular,
        Quarterly,
        Weekly1,
        Weekly2,
        Weekly3,
        Weekly4,
        Weekly5
    }
}
