/*
 * A currency with its ID, name, current price and default flag; through IComparable, currencies
 * can be sorted.
 */
using System;

namespace BRIRETO.Api.Currencies
{
    public interface ICurrency : IComparable
    {
        CurrencyID ID { get; }
        string Name { get; }
        double CurrentPrice { get; }
        bool IsDefault { get; }
    }
}
