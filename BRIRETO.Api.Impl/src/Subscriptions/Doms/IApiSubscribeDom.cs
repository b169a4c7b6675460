using BRIRETO.Api.Subscriptions.Doms;

namespace BRIRETO.Api.Impl.Subscriptions.Doms
{
    internal interface IApiSubscribeDom
    {
        IDomSubscription Subscribe(Api.Contracts.ContractID contractID);
    }
}
