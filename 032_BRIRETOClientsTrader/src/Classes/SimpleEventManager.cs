using System;
using System.Collections.Generic;

namespace BRIRETO.Clients.Trader.Classes
{
    /// <summary>Holds the unsubscriptions of events a window hooked on longer-lived objects; Dispose runs them.</summary>
    public sealed class SimpleEventManager : IDisposable
    {
        private readonly List<Action> _unsubscribe = new List<Action>();

        public void Add(Action unsubscribe) => _unsubscribe.Add(unsubscribe);

        public void Dispose()
        {
            foreach (var unsubscribe in _unsubscribe)
                unsubscribe();
            _unsubscribe.Clear();
        }
    }
}
