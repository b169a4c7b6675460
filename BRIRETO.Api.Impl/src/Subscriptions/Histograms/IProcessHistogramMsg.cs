using System.Collections.Generic;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Subscriptions.Histograms
{
    internal interface IProcessHistogramMsg
    {
        IEnumerable<string> Process(HistogramMsg msg);
    }
}
