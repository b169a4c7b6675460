/*
 * Holds a monitoring rule whose values are fixed at construction: identity, flags, trader
 * category, scope, exit method and three condition expressions. The public constructor is for new
 * rules and sets the ID to 0, while the internal one takes a given ID. Serialize flattens the rule
 * into a MonitoringRuleMsg for the add and update requests, copying scope, exit method and
 * selected balance groups into message fields. It also stamps a fresh GUID, which the add and
 * update paths use to key the completion callback.
 */
using System;
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Msgs.Monitoring;
using BRIRETO.Api.Traders.Categories;


namespace BRIRETO.Api.Impl.Monitoring.Rules
{
    internal class MonitoringRule
    {
        public MonitoringRuleID ID { get; }

        public string Name { get; }

        public bool IsEnabled { get; }

        public bool IsExemption { get;  }

        public bool IsPersonal { get; }

        public TraderCategoryID TraderCategoryID { get; }

        public bool IsAutomatic { get; }

        public bool IsAutomaticClearEnabled { get; }

        public MonitoringRuleScope Scope { get; }

        public ExitMethodDescription ExitMethod { get; }

        /// <summary>
        /// The three condition properties hold raw expression text, and ApiMonitoringRule wraps
        /// each one in a Condition on read.
        /// </summary>
        public string WarningCondition { get; }

        public string LiquidationOnlyCondition { get; }

        public string AutoLiquidationCondition { get; }

        /// <summary>
        /// Delegates with MonitoringRuleID 0. The add and update paths check this ID against the
        /// store, and the update path then overwrites it in the message with the old rule's ID.
        /// </summary>
        public MonitoringRule(
            string name,
            bool enabled,
            bool exemption,
            MonitoringRuleScope scope,
            ExitMethodDescription exitMethod,
            bool personal,
            bool automatic,
            bool automaticClear,
            string warningCondition,
            string liquidationOnlyCondition,
            string autoLiquidationCondition) 
            : this(
                new MonitoringRuleID(0),
                name, enabled,
                exemption,
                scope,
                exitMethod,
                personal,
                automatic,
                automaticClear,
                warningCondition,
                liquidationOnlyCondition,
                autoLiquidationCondition)
        {
        }

        internal MonitoringRule(
            MonitoringRuleID id,
            string name,
            bool enabled,
            bool exemption,
            MonitoringRuleScope scope,
            ExitMethodDescription exitMethod,
            bool personal,
            bool automatic, 
            bool automaticClear,
            string warningCondition,
            string liquidationOnlyCondition,
            string autoLiquidationCondition) 
        {
            ID = id;
            Name = name;
            IsEnabled = enabled;
            IsExemption = exemption;
            Scope = scope;
            ExitMethod = exitMethod;
            IsPersonal = personal;
            IsAutomatic = automatic;
            IsAutomaticClearEnabled = automaticClear;
            WarningCondition = warningCondition;
            LiquidationOnlyCondition = liquidationOnlyCondition;
            AutoLiquidationCondition = autoLiquidationCondition;
        }

        /// <summary>
        /// Each call yields a different GUID, so two calls on one rule produce messages that cannot
        /// share one callback key. Scope and ExitMethod must be non-null, because their members are
        /// read directly; only SelectedBalances and ExitStrategy are null-checked.
        /// </summary>
        internal MonitoringRuleMsg Serialize()
        {
            return new MonitoringRuleMsg
            {
                AutoLiquidationCondition = AutoLiquidationCondition,
                Enabled = IsEnabled,
                Exemption = IsExemption,
                ExitMethod = ExitMethod.Method,
                ID = ID.Value,
                LiquidationOnlyCondition = LiquidationOnlyCondition,
                Name = Name,
                GUID = Guid.NewGuid().ToString(),
                Personal = IsPersonal,
                PreFilterAccount = Scope.PreFilterAccount,
                PreFilterTrader = Scope.PreFilterTrader,
                Scope = Scope.Scope,
                SelectedAccounts = Scope.SelectedBalances?.Serialize(),
                StepByStep = ExitMethod.StepByStep,
                StrategyName = ExitMethod.ExitStrategy?.Name,
                StrategyParameters = ExitMethod.ExitStrategy?.Parameters,
                WarningCondition = WarningCondition,
                Automatic = IsAutomatic,
                AutomaticClear = IsAutomaticClearEnabled,
            };
        }


        /// <summary>
        /// Falls back to the ID's text when Name is null.
        /// </summary>
        public override string ToString()
        {
            return Name ?? ID.ToString();
        }
    }
}
