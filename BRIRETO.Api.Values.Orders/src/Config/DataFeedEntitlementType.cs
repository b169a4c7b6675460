namespace BRIRETO.Api.Values.Config
{
    public enum DataFeedEntitlementType
    {
        CME,
        Cfe,
        Eurex,
        Euronext,
        Ice
    }
}
