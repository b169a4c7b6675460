/*
 * Raises the replacement of one IMonitoringRule.
 */
using BRIRETO.Api.Internal.Monitoring.Rules;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IRaiseMonitoringRuleReplacedEvent
    {
        void Raise(IMonitoringRule monitoringRule);
    }
}
