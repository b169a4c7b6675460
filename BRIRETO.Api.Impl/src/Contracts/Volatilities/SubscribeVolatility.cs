using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Price.Sent.Subscriptions;

namespace BRIRETO.Api.Impl.Contracts.Volatilities
{
    internal class SubscribeVolatility : ISubscribeVolatility
    {
        private readonly ISendMsg _sendMsg;

        public SubscribeVolatility(ISendMsg sendMsg)
        {
            _sendMsg = sendMsg;
        }

        public void Subscribe(IReadOnlyList<ContractID> contractIds)
        {
            _sendMsg.Send(new VolatilityRequestMsg { IsSubscribe = true, ContractIDs = contractIds.Select(id => id.Value).ToList() });
        }
    }

    internal class UnsubscribeVolatility : IUnsubscribeVolatility
    {
        private readonly ISendMsg _sendMsg;

        public UnsubscribeVolatility(ISendMsg sendMsg)
        {
            _sendMsg = sendMsg;
        }

        public void Unsubscribe()
        {
            _sendMsg.Send(new VolatilityRequestMsg { IsSubscribe = false, ContractIDs = new List<int>() });
        }
    }
}
