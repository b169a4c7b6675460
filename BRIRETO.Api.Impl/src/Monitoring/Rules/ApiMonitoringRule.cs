/*
 * Exposes a MonitoringRule through IMonitoringRule as a read-only view. Plain values are forwarded
 * as they are. The scope and the three condition strings are wrapped in new ApiMonitoringRuleScope
 * and Condition objects on every property read, so callers get a fresh wrapper each time rather
 * than a shared instance.
 */
using BRIRETO.Api.Impl.Monitoring.BalanceGroups;
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Traders.Categories;


namespace BRIRETO.Api.Impl.Monitoring.Rules
{
    internal class ApiMonitoringRule : IMonitoringRule
    {
        private readonly MonitoringRule _backing;

        public MonitoringRuleID ID => _backing.ID;

        public string Name => _backing.Name;

        public bool IsEnabled => _backing.IsEnabled;

        public bool IsPersonal => _backing.IsPersonal;

        public bool IsAutomatic => _backing.IsAutomatic;

        public bool IsAutomaticClearEnabled => _backing.IsAutomaticClearEnabled;

        public bool IsExemption => _backing.IsExemption;

        public TraderCategoryID TraderCategoryID => _backing.TraderCategoryID;

        public IMonitoringRuleScope Scope => new ApiMonitoringRuleScope(_backing.Scope);

        /// <summary>
        /// Each read builds a new Condition from the raw expression string held by the rule.
        /// </summary>
        public Condition WarningCondition => new Condition(_backing.WarningCondition);

        public Condition LiquidationOnlyCondition => new Condition(_backing.LiquidationOnlyCondition);

        public Condition AutoLiquidationCondition => new Condition(_backing.AutoLiquidationCondition);

        public ApiMonitoringRule(MonitoringRule monitoringRule)
        {
            _backing = monitoringRule;
        }
    }
}
