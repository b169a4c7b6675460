/*
 * Starts a histogram subscription for a contract ID. The contract is resolved through
 * ContractStoreFuncs.AcquireContract and the request is logged. ISubscribe then creates the
 * subscription, and its client-facing form from ToClient is returned.
 */
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Subscriptions.Histograms;

namespace BRIRETO.Api.Impl.Subscriptions.Histograms
{
    internal class ApiSubscribeHistogram : IApiSubscribeHistogram
    {
        readonly IContracts _contracts;
        readonly ISubscribe _subscribe;
        readonly IApiLog _log;

        public ApiSubscribeHistogram(IContracts contracts, ISubscribe subscribe, IApiLog log)
        {
            _contracts = contracts;
            _subscribe = subscribe;
            _log = log;
        }

        public IHistogramSubscription Subscribe(Api.Contracts.ContractID contractID)
        {
            var contract = ContractStoreFuncs.AcquireContract(_contracts, contractID);
            _log.LogApp(string.Format("Subscribe to histogram for contract: {0}", contract));
            // The cast throws InvalidCastException if ToClient yields an object that does not
            // implement IHistogramSubscription.
            return (IHistogramSubscription)_subscribe.SubscribeHistogram(contract).ToClient();
        }
    }
}
