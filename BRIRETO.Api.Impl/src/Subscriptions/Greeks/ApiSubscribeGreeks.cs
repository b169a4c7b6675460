using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Subscriptions.Greeks;

namespace BRIRETO.Api.Impl.Subscriptions.Greeks
{
    internal class ApiSubscribeGreeks : IApiSubscribeGreeks
    {
        readonly IContracts _contracts;
        readonly ISubscribe _subscribe;
        readonly IApiLog _log;

        public ApiSubscribeGreeks(IContracts contracts, ISubscribe subscribe, IApiLog log)
        {
            _contracts = contracts;
            _subscribe = subscribe;
            _log = log;
        }

        public IGreeksSubscription Subscribe(Api.Contracts.ContractID contractID)
        {
            var contract = ContractStoreFuncs.AcquireContract(_contracts, contractID);
            _log.LogApp(string.Format("Subscribe to greeks for contract: {0}", contract));
            return (IGreeksSubscription)_subscribe.SubscribeImpliedVolatility(contract).ToClient();
        }
    }
}
