/*
 * Holds an event payload pairing a currency with its new price, and a currency identifier built on
 * the shared ID base.
 */
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Currencies
{
    /// <summary>
    /// Describes a currency price change event args
    /// </summary>
    public sealed class CurrencyPriceChangedEventArgs : GFApiEventArgs
    {
        public CurrencyPriceChangedEventArgs(ICurrency currency, Contracts.IPrice price)
        {
            Currency = currency;
            Price = price;
        }
        public ICurrency Currency { get; }

        public Contracts.IPrice Price { get; }
    }

    /// <summary>
    /// Describes currency ID
    /// </summary>
    public sealed class CurrencyID : ID<CurrencyID>
    {
        /// <summary>
        /// The private constructor leaves Create and Default as the only ways to obtain an
        /// instance.
        /// </summary>
        private CurrencyID(int id) : base(id) { }

        public static CurrencyID Create(int id)
        {
            return new CurrencyID(id);
        }
        
        public static readonly CurrencyID Default = new CurrencyID(0);
    }
}
