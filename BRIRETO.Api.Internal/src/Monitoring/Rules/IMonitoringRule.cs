/*
 * A monitoring rule has an ID, a name and flags. It holds three Condition thresholds (warning,
 * liquidation-only and auto-liquidation) and a scope. Scopes come from IMonitoringRuleScopeApi in
 * one of two forms. One is an expression string applied to any account or any trader. The other is
 * a chosen list of balance groups.
 */
using System.Collections.Generic;
using BRIRETO.Api.Internal.Monitoring.BalanceGroups;
using BRIRETO.Api.Values.Monitoring;

namespace BRIRETO.Api.Internal.Monitoring.Rules {

    public interface IMonitoringRule {

        MonitoringRuleID ID { get; }

        string Name { get; }
        bool IsEnabled { get; }
        bool IsPersonal { get; }
        bool IsAutomatic { get; }
        bool IsAutomaticClearEnabled { get; }
        bool IsExemption { get; }

        /// <summary>
        /// Each Condition only wraps an expression string, so a rule's thresholds are all textual
        /// expressions.
        /// </summary>
        Condition WarningCondition { get; }
        Condition LiquidationOnlyCondition { get; }
        Condition AutoLiquidationCondition { get; }

        IMonitoringRuleScope Scope { get; }
    }

    public interface IMonitoringRuleScope {
        MonitoringRuleScope Scope { get; }
        /// <summary>
        /// SelectedBalances is filled by CreateSelectedAccounts, while the two PreFilter conditions
        /// come from the expression-based factory methods.
        /// </summary>
        IReadOnlyList<IBalanceGroup> SelectedBalances { get; }
        Condition PreFilterAccount { get; }
        Condition PreFilterTrader { get; }
    }

    public interface IMonitoringRuleScopeApi {
        IMonitoringRuleScope CreateAnyAccount(string expression);
        IMonitoringRuleScope CreateAnyTrader(string expression);
        IMonitoringRuleScope CreateSelectedAccounts(IEnumerable<IBalanceGroup> balanceGroups);
    }
}
