/*
 * Raises the removal of one IMonitoringRule.
 */
using BRIRETO.Api.Internal.Monitoring.Rules;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseMonitoringRuleRemovedEvent
    {
        void Raise(IMonitoringRule monitoringRule);
    }
}
