/*
 * Requests creation of a monitoring rule. It rejects a rule whose ID is already stored, then
 * serializes the rule and records the optional completion callback under the message's fresh GUID
 * for later lookup. Finally it sends an add-or-modify request.
 */
using System;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Msgs.Order.Sent.Risk;
using LanguageExt;
namespace BRIRETO.Api.Impl.Monitoring.Rules
{
    internal class AddMonitoringRule : IAddMonitoringRule
    {
        private readonly ISendMsg _sendMsg;

        private readonly IMonitoringRules _monitoringRules;

        private readonly IMonitoringRuleActions _monitoringRuleActions;

        internal AddMonitoringRule(ISendMsg sendMsg, IMonitoringRules monitoringRules, IMonitoringRuleActions monitoringRuleActions)
        {
            _sendMsg = sendMsg;
            _monitoringRules = monitoringRules;
            _monitoringRuleActions = monitoringRuleActions;
        }

        public void Add(MonitoringRule newMonitoringRule, Option<Action<MonitoringActionResult>> onCompletion)
        {
            // Rules built with the public MonitoringRule constructor carry ID 0, so this throws
            // whenever a rule with ID 0 is already stored.
            if (_monitoringRules.Contains(newMonitoringRule.ID))
            {
                throw new InvalidOperationException("newMonitoringRule already exists");
            }

            // Serialize stamps a new GUID on each call, so the single message built here must be
            // both the one registered and the one sent.
            var newRule = newMonitoringRule.Serialize();

            _monitoringRuleActions.Add(newRule.GUID, onCompletion);

            var addRuleMsg = new AddOrModifyRuleRequest{Rule = newRule};

            _sendMsg.Send(addRuleMsg);
        }
    }
}
