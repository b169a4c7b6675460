namespace BRIRETO.Api.Subscriptions.Bars
{
    public interface IBarSubscription : ISubscription
    {
    }
}
