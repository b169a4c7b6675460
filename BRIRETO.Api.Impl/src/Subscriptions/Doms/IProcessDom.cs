using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Subscriptions.Doms
{
    internal interface IProcessDom
    {
        void Process(DomMsg msg);
    }
}
