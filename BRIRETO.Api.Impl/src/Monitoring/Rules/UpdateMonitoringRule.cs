/*
 * Requests the replacement of an existing monitoring rule. The old ID must be stored and the new
 * rule's ID must not be. The new rule is then serialized, its completion callback is recorded
 * under the message GUID, and the message is sent as an add-or-modify request that carries the old
 * ID.
 */
using System;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Msgs.Order.Sent.Risk;
using LanguageExt;
namespace BRIRETO.Api.Impl.Monitoring.Rules
{
    internal class UpdateMonitoringRule : IUpdateMonitoringRule
    {
        private readonly ISendMsg _sendMsg;

        private readonly IMonitoringRules _monitoringRules;

        private readonly IMonitoringRuleActions _monitoringRuleActions;

        internal UpdateMonitoringRule(ISendMsg sendMsg, IMonitoringRules monitoringRules, IMonitoringRuleActions monitoringRuleActions)
        {
            _sendMsg = sendMsg;
            _monitoringRules = monitoringRules;
            _monitoringRuleActions = monitoringRuleActions;
        }

        public void Update(MonitoringRuleID oldMonitoringRuleID, MonitoringRule newMonitoringRule, Option<Action<MonitoringActionResult>> onCompletion)
        {
            if (!_monitoringRules.Contains(oldMonitoringRuleID))
            {
                throw new InvalidOperationException("oldMonitoringRuleID doesn't exist");
            }

            // A new rule built with the public constructor has ID 0, so this check passes unless a
            // rule with ID 0 is stored.
            if (_monitoringRules.Contains(newMonitoringRule.ID))
            {
                throw new InvalidOperationException("newMonitoringRule already exists");
            }

            var newRule = newMonitoringRule.Serialize();
            _monitoringRuleActions.Add(newRule.GUID, onCompletion);
            // Overwriting the ID after serializing points the request at the old rule while
            // keeping the GUID that keys the callback.
            newRule.ID = oldMonitoringRuleID.Value;

            var updateRuleMsg = new AddOrModifyRuleRequest{ Rule = newRule };

            _sendMsg.Send(updateRuleMsg);
        }
    }
}
