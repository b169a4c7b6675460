using BRIRETO.Api.Subscriptions.Greeks;

namespace BRIRETO.Api.Impl.Subscriptions.Greeks
{
    internal interface IApiSubscribeGreeks
    {
        IGreeksSubscription Subscribe(Api.Contracts.ContractID contractID);
    }
}
