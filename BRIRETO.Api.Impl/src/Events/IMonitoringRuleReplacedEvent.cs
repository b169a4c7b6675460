/*
 * Exposes MonitoringRuleReplaced, which uses MonitoringRuleEventArgs, shared with the added and
 * removed events.
 */
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Impl.Events
{
    internal interface IMonitoringRuleReplacedEvent
    {
        event GFApiEventHandler<MonitoringRuleEventArgs> MonitoringRuleReplaced;
    }
}
