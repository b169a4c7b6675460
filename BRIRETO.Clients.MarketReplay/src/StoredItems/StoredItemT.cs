/*
 * Generic stored record holding a typed payload, stamped with the current UTC time when
 * constructed.
 */
using System;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Clients.MarketReplay.StoredItems
{
  internal abstract class StoredItemT<T> : StoredItem
  {
    [Tag(100)]
    public T Data;

    protected StoredItemT(T data)
    {
      Data = data;
      Timestamp = DateTime.UtcNow;
    }
  }
}
