/*
 * Sends a request to delete a monitoring rule after checking that its ID is in the rule store.
 * Nothing is removed locally, and no completion callback is registered.
 */
using System;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Msgs.Order.Sent.Risk;


namespace BRIRETO.Api.Impl.Monitoring.Rules
{
    internal class DeleteMonitoringRule : IDeleteMonitoringRule
    {
        private readonly ISendMsg _sendMsg;

        private readonly IMonitoringRules _monitoringRules;

        internal DeleteMonitoringRule(ISendMsg sendMsg, IMonitoringRules monitoringRules)
        {
            _sendMsg = sendMsg;
            _monitoringRules = monitoringRules;
        }

        public void Delete(MonitoringRuleID monitoringRuleID)
        {
            if (!_monitoringRules.Contains(monitoringRuleID))
            {
                throw new InvalidOperationException("monitoringRuleID doesn't exist");
            }

            // Only the numeric ID value goes into the request, so the rule's name plays no part in
            // the deletion.
            var deleteRuleMsg = new DeleteRuleRequest{RuleID = monitoringRuleID.Value};

            _sendMsg.Send(deleteRuleMsg);
        }
    }
}
