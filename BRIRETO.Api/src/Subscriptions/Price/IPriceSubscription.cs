namespace BRIRETO.Api.Subscriptions.Price
{
    public interface IPriceSubscription : ISubscription
    {
    }
}
