using BRIRETO.Api.Subscriptions.Histograms;

namespace BRIRETO.Api.Impl.Subscriptions.Histograms
{
    internal interface IApiSubscribeHistogram
    {
        IHistogramSubscription Subscribe(Api.Contracts.ContractID contractID);
    }
}
