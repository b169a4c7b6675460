/*
 * Gives API users a read-only view of an internal Signal. It forwards each property to the backing
 * object, so later updates to the backing signal's owner, status and timestamp show through.
 * Equality and hashing use only the signal ID.
 */
using System;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Internal.Monitoring.BalanceGroups;
using BRIRETO.Api.Internal.Monitoring.Rules;
using BRIRETO.Api.Internal.Monitoring.Signals;
using BRIRETO.Api.Values.Monitoring;

namespace BRIRETO.Api.Impl.Monitoring.Signals
{
    internal class ApiSignal : ISignal, IComparable
    {
        private readonly Signal _backing;

        public SignalID ID => _backing.ID;
        public Level Level => _backing.Level;
        public SignalStatus Status => _backing.Status;
        public string Reason => _backing.Reason;
        public string Comment => _backing.Comment;
        public string Owner => _backing.Owner;
        /// <summary>
        /// The rule and balance group are converted with ToClient on every read.
        /// </summary>
        public IBalanceGroup BalanceGroup => _backing.BalanceGroup.ToClient();
        public IMonitoringRule Rule => _backing.Rule.ToClient();
        public DateTime CreationTimestamp => _backing.CreationTimestamp;
        public DateTime StatusChangeTimestamp => _backing.StatusChangeTimestamp;

        public ApiSignal(Signal backing)
        {
            // A null backing signal is rejected at construction, so the properties never see a
            // null Signal.
            _backing = backing ?? throw new ArgumentNullException(nameof(backing));
        }

        /// <summary>
        /// An object that is not an ApiSignal passes a null ID to SignalID.CompareTo.
        /// </summary>
        public int CompareTo(object obj) => ID.CompareTo((obj as ApiSignal)?.ID);

        /// <summary>
        /// Equality accepts any ISignal with the same ID, while CompareTo only recognizes
        /// ApiSignal.
        /// </summary>
        public override bool Equals(object obj) => (obj as ISignal)?.ID == ID;

        public override int GetHashCode() => ID.GetHashCode();

        public override string ToString() => _backing.ToString();
    }
}
