/*
 * Wraps a QuoteMsg as a stored replay item; its response is the stored quote, and its timestamp is
 * the construction time.
 */
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs;

namespace BRIRETO.Clients.MarketReplay.StoredItems
{
  internal class StoredPrice : StoredItemT<QuoteMsg>
  {
    public StoredPrice() : base(new QuoteMsg())
    {
    }

    public StoredPrice(QuoteMsg price) : base(price)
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
