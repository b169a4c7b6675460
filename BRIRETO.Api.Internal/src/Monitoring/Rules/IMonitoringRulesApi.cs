/*
 * Lists, fetches, creates and changes monitoring rules and raises events when rules are added,
 * replaced or removed. Create returns a rule value built from its arguments. Add and Replace take
 * such a value along with a callback. Delete takes only an ID and no callback.
 */
using System.Collections.Generic;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Internal.Monitoring.Rules {

    public interface IMonitoringRulesApi {

        IMonitoringRuleScopeApi Scope { get; }

        IReadOnlyList<IMonitoringRule> Get();
        IMonitoringRule Get(MonitoringRuleID id);

        /// <summary>
        /// Builds the rule value from its parts, the three Condition thresholds included; Add or
        /// Replace then takes it.
        /// </summary>
        IMonitoringRule Create(
            string name,
            bool enabled,
            bool exemption,
            IMonitoringRuleScope scope,
            bool personal,
            bool automatic,
            bool automaticClear,
            Condition warningCondition,
            Condition liquidationOnlyCondition,
            Condition autoLiquidationCondition);

        /// <summary>
        /// onCompletion receives a MonitoringRuleCompletionResult holding the rule ID, a success
        /// flag and a failure message.
        /// </summary>
        void Add(IMonitoringRule newMonitoringRule, System.Action<MonitoringRuleCompletionResult> onCompletion);
        void Delete(MonitoringRuleID id);
        void Replace(MonitoringRuleID id, IMonitoringRule newMonitoringRule, System.Action<MonitoringRuleCompletionResult> onCompletion);

        event GFApiEventHandler<MonitoringRuleEventArgs> MonitoringRuleAdded;
        event GFApiEventHandler<MonitoringRuleEventArgs> MonitoringRuleReplaced;
        event GFApiEventHandler<MonitoringRuleEventArgs> MonitoringRuleRemoved;
    }
}
