using BRIRETO.Api.Subscriptions.Price;

namespace BRIRETO.Api.Impl.Subscriptions.Price
{
    internal interface IApiSubscribePrice
    {
        IPriceSubscription Subscribe(Api.Contracts.ContractID contractID);
    }
}
