/*
 * Read-only indexed view whose indexer forwards each index to a getter supplied at construction.
 */
using System;

namespace BRIRETO.Clients.Charts.Custom.NinjaTrader.Data
{
    public class DataProxy<T>
    {
        private readonly Func<int, T> _getter;

        internal DataProxy(Func<int, T> getter)
        {
            this._getter = getter;
        }

        public T this[int n] => _getter(n);
    }
}
