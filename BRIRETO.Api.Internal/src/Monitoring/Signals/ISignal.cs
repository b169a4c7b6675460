/*
 * A signal links a balance group and the monitoring rule behind it. It also carries a level,
 * status, reason, comment, owner and two timestamps. It implements non-generic IComparable, so any
 * comparison takes an object argument.
 */
using BRIRETO.Api.Values.Monitoring;
using BRIRETO.Api.Internal.Monitoring.BalanceGroups;
using BRIRETO.Api.Internal.Monitoring.Rules;
using System;

namespace BRIRETO.Api.Internal.Monitoring.Signals {
    
    public interface ISignal : IComparable {
        SignalID ID { get; } // the BRIRETO-side ID, not the GUI ID.
        Level Level { get; }
        SignalStatus Status { get; }
        string Reason { get; }
        string Comment { get; }
        string Owner { get; }
        IBalanceGroup BalanceGroup { get; }
        IMonitoringRule Rule { get; }
        DateTime CreationTimestamp { get; }
        /// <summary>
        /// Separate from CreationTimestamp, so the time a signal was raised and the time its status
        /// last changed are kept apart.
        /// </summary>
        DateTime StatusChangeTimestamp { get; }
    }
}
