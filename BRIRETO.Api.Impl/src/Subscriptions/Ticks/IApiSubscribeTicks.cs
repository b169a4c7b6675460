using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Ticks;

namespace BRIRETO.Api.Impl.Subscriptions.Ticks
{
    internal interface IApiSubscribeTicks
    {
        ITickSubscription Subscribe(Api.Contracts.ContractID contractID, Duration duration);
    }
}
