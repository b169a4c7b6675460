using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Subscriptions.Greeks
{
    internal interface IProcessImpliedVolatilityMsg
    {
        void Process(ImpliedVolatilityMsg msg);
    }
}
