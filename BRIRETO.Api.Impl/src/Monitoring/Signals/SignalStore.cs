/*
 * Keeps signals in memory in a Dictionary keyed by SignalID, without locking, so callers share one
 * unsynchronized map.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Internal.Monitoring.Signals;
using LanguageExt;


namespace BRIRETO.Api.Impl.Monitoring.Signals
{
    internal class SignalStore : ISignals
    {
        private readonly IDictionary<SignalID, Signal> _signals = new Dictionary<SignalID, Signal>();

        /// <summary>
        /// Returns a new list snapshot on each call.
        /// </summary>
        public IReadOnlyList<Signal> Get() => _signals.Values.ToList();

        public Option<Signal> Get(SignalID id) => _signals.Lookup(id);

        /// <summary>
        /// Dictionary.Add throws ArgumentException if a signal with the same ID is already stored.
        /// </summary>
        public void Add(Signal signal) => _signals.Add(signal.ID, signal);

        public bool Contains(SignalID id) => _signals.ContainsKey(id);

        public void Clear() => _signals.Clear();

        public void Remove(SignalID id) => _signals.Remove(id);
    }
}
