/*
 * Sends a request to remove the continuous contract rule of one base contract, logging the action
 * first. No local contract state changes here.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Msgs.Order.Sent.Contracts;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Contracts.Continuous
{
    internal class RemoveContinuousContractRule : IRemoveContinuousContractRule
    {
        private readonly ISendMsg _sendMsg;
        private readonly IApiLog _log;

        public RemoveContinuousContractRule(ISendMsg sendMsg, IApiLog log)
        {
            _sendMsg = sendMsg;
            _log = log;
        }

        public void Remove(BaseContractID baseContractID)
        {
            _log.LogApp("Continuous contract rule remove");

            // Only the raw ID value goes into the message.
            _sendMsg.Send(new RemoveContinuousContractRuleMsg {BaseContractID = baseContractID.Value});
        }
    }
}
