namespace BRIRETO.Api.Subscriptions.Greeks
{
    public interface IGreeksSubscription : ISubscription
    {
    }
}
