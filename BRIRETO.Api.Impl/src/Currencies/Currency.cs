/*
 * Holds one currency: an ID, a name and a mutable current price. Instances sort by ID, and
 * ToString returns the name.
 */
using System;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Utils;
using JetBrains.Annotations;
using LanguageExt;

namespace BRIRETO.Api.Impl.Currencies
{
    internal class Currency : IComparable<Currency>, ICurrency, IComparable
    {
        [PublicAPI]
        public CurrencyID ID { get; }
        [PublicAPI]
        public string Name { get; }
        [PublicAPI]
        public double CurrentPrice { get; private set; }

        [PublicAPI]
        public bool IsDefault => CurrencyFuncs.IsDefault(this);

        /// <summary>
        /// Only code in this assembly can construct it or change the price through SetPrice.
        /// </summary>
        internal Currency(CurrencyID id, string name, double currentPrice)
        {
            ID = id;
            Name = name;
            CurrentPrice = currentPrice;
        }

        internal void SetPrice(double price)
        {
            CurrentPrice = price;
        }

        /// <summary>
        /// Ordering uses the ID alone, so two currencies with the same ID compare equal even when
        /// their names differ.
        /// </summary>
        public int CompareTo(Currency other)
        {
            return ID.CompareTo(other.ID);
        }

        public override string ToString()
        {
            return Name;
        }

        public int CompareTo(object obj)
        {
            // An argument that is not a Currency is compared as a null ID.
            return ID.CompareTo((obj as Currency)?.ID);
        }
    }
}
