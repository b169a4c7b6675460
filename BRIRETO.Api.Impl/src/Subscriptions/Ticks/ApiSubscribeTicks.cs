/*
 * Starts a tick subscription. The contract is resolved, ICreateSubscription builds a tick
 * subscription for the given Duration, and the request is logged with the duration's start, end
 * and amount. ISubscribe then registers the subscription, and its client view is returned.
 */
using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Ticks;

namespace BRIRETO.Api.Impl.Subscriptions.Ticks
{
    internal class ApiSubscribeTicks : IApiSubscribeTicks
    {
        readonly ICreateSubscription _createSubscription;
        readonly ISubscribe _subscribe;
        readonly IContracts _contracts;
        readonly IApiLog _log;

        public ApiSubscribeTicks(
            ICreateSubscription createSubscription,
            ISubscribe subscribe,
            IContracts contracts,
            IApiLog log)
        {
            _createSubscription = createSubscription;
            _subscribe = subscribe;
            _contracts = contracts;
            _log = log;
        }

        public ITickSubscription Subscribe(Api.Contracts.ContractID contractID, Duration duration)
        {
            var contract = ContractStoreFuncs.AcquireContract(_contracts, contractID);
            var tickSubscription = _createSubscription.CreateTick(contract, duration);
            _log.LogApp(string.Format("Subscribe to ticks for contract:{0}, Start:{1}, End:{2}, Amount:{3}",
                contract, duration.Start, duration.End, duration.Amount)); 
            // Registration happens before the client view is returned, so the caller receives a
            // subscription already handed to ISubscribe.
            _subscribe.Subscribe(tickSubscription);
            return (ITickSubscription)tickSubscription.ToClient();
        }
    }
}
