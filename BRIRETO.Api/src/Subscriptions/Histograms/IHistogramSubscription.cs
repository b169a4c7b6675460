namespace BRIRETO.Api.Subscriptions.Histograms
{
    public interface IHistogramSubscription : ISubscription
    {
    }
}
