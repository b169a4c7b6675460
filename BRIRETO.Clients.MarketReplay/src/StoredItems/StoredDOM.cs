/*
 * Wraps a DomMsg as a stored replay item; its response is the stored message itself, with no
 * conversion.
 */
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs;

namespace BRIRETO.Clients.MarketReplay.StoredItems
{
  internal class StoredDOM : StoredItemT<DomMsg>
  {
    public StoredDOM() : this(new DomMsg())
    {
    }

    public StoredDOM(DomMsg domMsg) : base(domMsg)
    {
    }

    public override IMsg Response
    {
      get
      {
        return Data;
      }
    }
  }
}
