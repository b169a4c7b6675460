/*
 * Presents an internal MonitoringRuleScope as IMonitoringRuleScope. It forwards the scope kind,
 * wraps each pre-filter string in a Condition, and converts the selected balance groups to client
 * groups.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Monitoring.BalanceGroups;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Internal.Monitoring.BalanceGroups;
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Values.Monitoring;


namespace BRIRETO.Api.Impl.Monitoring.Rules
{
    internal class ApiMonitoringRuleScope : IMonitoringRuleScope
    {
        private readonly MonitoringRuleScope _backing;

        public BRIRETO.Api.Values.Monitoring.MonitoringRuleScope Scope => _backing.Scope;

        /// <summary>
        /// Builds a new read-only list on every read. The backing list is never null, because the
        /// scope constructor rejects null.
        /// </summary>
        public IReadOnlyList<IBalanceGroup> SelectedBalances => _backing.SelectedBalances.Select(DomainToClientTransforms.ToClient).ToReadOnlyList();

        public Condition PreFilterAccount => new Condition(_backing.PreFilterAccount);

        public Condition PreFilterTrader => new Condition(_backing.PreFilterTrader);

        public ApiMonitoringRuleScope(MonitoringRuleScope scope)
        {
            _backing = scope;
        }
    }
}
