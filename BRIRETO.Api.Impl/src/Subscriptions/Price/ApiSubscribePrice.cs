/*
 * Starts a price subscription for a contract ID. It resolves the contract via
 * ContractStoreFuncs.AcquireContract, logs the request, lets ISubscribe create the subscription
 * and returns the client view from ToClient.
 */
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Subscriptions.Price;

namespace BRIRETO.Api.Impl.Subscriptions.Price
{
    internal class ApiSubscribePrice : IApiSubscribePrice
    {
        readonly IContracts _contracts;
        readonly ISubscribe _subscribe;
        readonly IApiLog _log;

        public ApiSubscribePrice(IContracts contracts, ISubscribe subscribe, IApiLog apiLog)
        {
            _contracts = contracts;
            _subscribe = subscribe;
            _log = apiLog;
        }

        public IPriceSubscription Subscribe(Api.Contracts.ContractID contractID)
        {
            var contract = ContractStoreFuncs.AcquireContract(_contracts, contractID);
            _log.LogApp(string.Format("Subscribe to price for contract: {0}", contract));
            // The cast throws InvalidCastException when ToClient's result is not an
            // IPriceSubscription.
            return (IPriceSubscription)_subscribe.SubscribePrice(contract).ToClient();
        }
    }
}
