/*
 * Raises the addition of one IMonitoringRule.
 */
using BRIRETO.Api.Internal.Monitoring.Rules;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseMonitoringRuleAddedEvent
    {
        void Raise(IMonitoringRule monitoringRule);
    }
}
