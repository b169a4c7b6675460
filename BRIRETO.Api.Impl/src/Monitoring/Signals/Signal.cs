/*
 * Holds the client's record of one monitoring signal. Its ID, rule, level, balance group, reason,
 * comment and creation time are fixed at construction. Only the owner, status and status change
 * time change, through Update. ProcessMonitoringMessage creates and updates these objects, and
 * ApiSignal exposes them to API users.
 */
using System;
using BRIRETO.Api.Impl.Monitoring.BalanceGroups;
using BRIRETO.Api.Impl.Monitoring.Rules;
using BRIRETO.Api.Internal.Monitoring.Signals;
using BRIRETO.Api.Msgs.Monitoring;
using BRIRETO.Api.Msgs.Risk;
using BRIRETO.Api.Values.Monitoring;

namespace BRIRETO.Api.Impl.Monitoring.Signals
{
    internal class Signal
    {
        public SignalID ID { get; }
        public MonitoringRule Rule { get; }
        public Level Level { get; }
        public BalanceGroup BalanceGroup { get; }
        public string Reason { get; }
        public string Comment { get; }
        public string Owner { get; private set; }
        public SignalStatus Status { get; private set; }
        public DateTime StatusChangeTimestamp { get; private set; }
        public DateTime CreationTimestamp { get; }

        internal Signal(
            SignalID id,
            MonitoringRule rule,
            Level level,
            BalanceGroup balanceGroup,
            string reason,
            string comment,
            SignalStatus status,
            DateTime statusChangeTimestamp,
            DateTime creationTimestamp,
            string owner)
        {
            ID = id;
            BalanceGroup = balanceGroup;
            Rule = rule;
            Reason = reason;
            Level = level;
            Comment = comment;
            Status = status;
            StatusChangeTimestamp = statusChangeTimestamp;
            CreationTimestamp = creationTimestamp;
            Owner = owner;
        }

        /// <summary>
        /// The text is built from the balance group's ToString and the reason.
        /// </summary>
        public override string ToString() => $"{BalanceGroup} ({Reason})";

        /// <summary>
        /// Both timestamps are filled with the current UTC time instead of the stored values.
        /// Neither ID nor Owner is set, and the rule is sent only by its ID value.
        /// </summary>
        internal SignalMsg Serialize() => new SignalMsg
        {
            BalanceGroup = BalanceGroup.Serialize(),
            Comment = Comment,
            CreationTimestamp = DateTime.UtcNow,
            Level = Level,
            Reason = Reason,
            RuleID = Rule.ID.Value,
            Status = Status,
            StatusChangeTimestamp = DateTime.UtcNow
        };

        /// <summary>
        /// Overwrites all three values without checks. The caller raises any change event.
        /// </summary>
        internal void Update(string owner, SignalStatus signalStatus, DateTime statusChangeTimestamp)
        {
            Owner = owner;
            Status = signalStatus;
            StatusChangeTimestamp = statusChangeTimestamp;
        }
    }
}
