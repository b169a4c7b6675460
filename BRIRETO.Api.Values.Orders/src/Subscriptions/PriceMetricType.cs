namespace BRIRETO.Api.Values.Subscriptions
{
    public enum PriceMetricType
    {

    }
}
