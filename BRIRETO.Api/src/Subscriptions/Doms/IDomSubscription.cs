namespace BRIRETO.Api.Subscriptions.Doms
{
    public interface IDomSubscription : ISubscription
    {
    }
}
