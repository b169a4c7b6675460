/*
 * Single entry point that groups signals, monitoring rules and balance group construction; rule
 * scopes and signals both refer to balance groups.
 */
using BRIRETO.Api.Internal.Monitoring.BalanceGroups;
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Internal.Monitoring.Signals;

namespace BRIRETO.Api.Internal.Monitoring {

    public interface IMonitoringApi {
        ISignalsApi Signals { get; }
        IMonitoringRulesApi Rules { get; }
        IBalanceGroupApi BalanceGroup { get; }
    }
}
