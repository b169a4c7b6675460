using BRIRETO.Api.Impl.Contracts;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Subscriptions.Greeks
{
    internal interface IStoreContractImpliedVolatility
    {
        void StoreImpliedVolatility(Contract contract, ImpliedVolatilityMsg msg);
    }
}
