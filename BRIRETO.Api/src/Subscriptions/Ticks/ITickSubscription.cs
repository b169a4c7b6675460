namespace BRIRETO.Api.Subscriptions.Ticks
{
    public interface ITickSubscription : ISubscription
    {
    }
}
