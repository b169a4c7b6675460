/*
 * Defines which balances a rule applies to: a scope kind from the public values enum, optional
 * account and trader pre-filter expressions, and a list of selected balance groups. Three
 * factories cover any account, any trader and selected accounts. Each factory fills only the
 * fields that match its kind and passes null for the rest. The group list is always present, and
 * it is empty for the two "any" kinds.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api.Impl.Monitoring.BalanceGroups;
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Msgs.Monitoring;
using BRIRETO.Api.Values.Monitoring;


namespace BRIRETO.Api.Impl.Monitoring.Rules
{
    internal class MonitoringRuleScope
    {
        public BRIRETO.Api.Values.Monitoring.MonitoringRuleScope Scope { get; }

        public string PreFilterAccount { get; }

        public string PreFilterTrader { get; }

        public BalanceGroupList SelectedBalances { get; }

        internal MonitoringRuleScope(
            BRIRETO.Api.Values.Monitoring.MonitoringRuleScope monitoringRuleScope,
            string preFilterAccount,
            string preFilterTrader,
            BalanceGroupList selectedBalances)
        {
            Scope = monitoringRuleScope;
            PreFilterAccount = preFilterAccount;
            PreFilterTrader = preFilterTrader;

            // Null is rejected so that readers such as ApiMonitoringRuleScope can use the list
            // without checking. An empty list stands for "no groups selected".
            if (selectedBalances == null)
            {
                throw new ArgumentNullException("selectedBalances");
            }
            SelectedBalances = selectedBalances;
        }

        public static MonitoringRuleScope CreateAnyAccount(string expression)
        {
            return new MonitoringRuleScope(
                BRIRETO.Api.Values.Monitoring.MonitoringRuleScope.AnyAccount,
                expression,
                null,
                new BalanceGroupList());
        }
        

        public static MonitoringRuleScope CreateAnyTrader(string expression)
        {
            return new MonitoringRuleScope(
                BRIRETO.Api.Values.Monitoring.MonitoringRuleScope.AnyTrader,
                null,
                expression,
                new BalanceGroupList());
        }

        public static MonitoringRuleScope CreateSelectedAccounts(IEnumerable<BalanceGroup> balanceGroups)
        {
            return new MonitoringRuleScope(
                BRIRETO.Api.Values.Monitoring.MonitoringRuleScope.SelectedAccounts,
                null,
                null,
                new BalanceGroupList(balanceGroups));
        }
    }
}
