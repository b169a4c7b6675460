namespace BRIRETO.Api.Values.Config
{
    public enum DataFeedEntitlementSubscriptionType
    {

    }
}
