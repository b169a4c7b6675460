namespace BRIRETO.Api.Values.Subscriptions
{
    public enum ImpliedVolatilityModel
    {
        BjerksundStensland,
        BaroneAdesiWhaley,
        BlackScholes,
        Bachelier,
        BlackScholesFutures
    }
}
