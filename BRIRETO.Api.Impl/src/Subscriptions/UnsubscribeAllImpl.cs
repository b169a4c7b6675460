/*
 * Cancels every price subscription by sending a single UnsubscribeAllMsg through the injected
 * sender, with no per-subscription tracking.
 */
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Price.Sent.Subscriptions;

namespace BRIRETO.Api.Impl.Subscriptions
{
    internal interface IUnsubscribeAll
    {
        void UnsubscribeAll();
    }

    internal class UnsubscribeAllImpl : IUnsubscribeAll
    {
        private readonly ISendMsg _sendMsg;

        public UnsubscribeAllImpl(ISendMsg sendMsg)
        {
            _sendMsg = sendMsg;
        }

        public void UnsubscribeAll() => _sendMsg.Send(new UnsubscribeAllMsg());
    }

}
