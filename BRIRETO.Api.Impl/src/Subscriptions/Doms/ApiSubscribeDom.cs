using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Subscriptions.Doms;

namespace BRIRETO.Api.Impl.Subscriptions.Doms
{
    internal class ApiSubscribeDom : IApiSubscribeDom
    {
        readonly IContracts _contracts;
        readonly ISubscribe _subscribe;
        readonly IApiLog _log;

        public ApiSubscribeDom(IContracts contracts, ISubscribe subscribe, IApiLog log)
        {
            _contracts = contracts;
            _subscribe = subscribe;
            _log = log;
        }

        public IDomSubscription Subscribe(Api.Contracts.ContractID contractID)
        {
            var contract = ContractStoreFuncs.AcquireContract(_contracts, contractID);
            _log.LogApp(string.Format("Subscribe to DOM for contract: {0}", contract));
            return (IDomSubscription)_subscribe.SubscribeDom(contract).ToClient();
        }
    }
}
