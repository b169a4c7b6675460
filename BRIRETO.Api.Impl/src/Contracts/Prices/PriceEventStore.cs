/*
 * Keeps the latest `PricePair` for each contract in a sorted list, with `Get` returning `None` for
 * a contract that has none.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Collections.Dictionaries;
using BRIRETO.Collections.Lists;
using LanguageExt;
using System;
using System.Collections.Generic;

namespace BRIRETO.Api.Impl.Contracts.Prices
{
  internal class PriceEventStore : IPriceEvents
  {
    private readonly SafeSortedList<Contract, PricePair> _priceEvents = new SafeSortedList<Contract, PricePair>();

    public int Count => _priceEvents.Count;

    public Option<PricePair> Get(Contract contract)
        => _priceEvents.Lookup(contract);

    public void Add(Contract key, PricePair pricePair)
    {
      if (key == null)
        throw new ArgumentNullException(nameof(key));
      if (pricePair == null)
        throw new ArgumentNullException(nameof(pricePair));

      // The indexer replaces any pair already stored for this contract, so the last `Add` wins.
      _priceEvents[key] = pricePair;
    }

    public void Clear()
    {
      _priceEvents.Clear();
    }

    public IDictionary<Contract, PricePair> ClearDictionary()
        => _priceEvents.ClearDictionary();
  }
}
