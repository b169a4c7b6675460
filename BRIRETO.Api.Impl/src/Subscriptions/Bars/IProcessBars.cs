using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Subscriptions.Bars
{
    internal interface IProcessBars
    {
        void Process(BarsMsg msg);
    }
}
