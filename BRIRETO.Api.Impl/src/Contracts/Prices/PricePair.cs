/*
 * Pairs a contract's current `Price`, which must not be null, with an optional previous `Price`.
 * `NewPrice` can be reassigned later, while `OldPrice` is fixed at construction.
 */
using BRIRETO.Api.Contracts.Base;
using LanguageExt;
using System;

namespace BRIRETO.Api.Impl.Contracts.Prices
{
  internal class PricePair
  {
    internal Price NewPrice { get; set; }

    internal Option<Price> OldPrice { get; }

    internal PricePair(Price newPrice, Option<Price> oldPrice)
    {
      NewPrice = newPrice ?? throw new ArgumentNullException(nameof(newPrice));
      OldPrice = oldPrice;
    }
  }
}
