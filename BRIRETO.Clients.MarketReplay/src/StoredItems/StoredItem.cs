/*
 * Base for stored replay records: a tagged timestamp, a response message that subclasses supply,
 * and text taken from the timestamp.
 */
using System;
using BRIRETO.Api.Msgs;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Clients.MarketReplay.StoredItems
{
  internal abstract class StoredItem
  {
    [Tag(1)]
    public DateTime Timestamp;

    public abstract IMsg Response { get; }

    public override string ToString()
    {
      return Timestamp.ToString();
    }
  }
}
