/*
 * Wraps a HistogramMsg as a stored replay item; its response is the stored message itself,
 * returned unchanged on each read.
 */
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs;

namespace BRIRETO.Clients.MarketReplay.StoredItems
{
  internal class StoredHistogram : StoredItemT<HistogramMsg>
  {
    public StoredHistogram() : base(new HistogramMsg())
    {
    }

    public StoredHistogram(HistogramMsg histogramMsg) : base(histogramMsg)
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
