using System.Collections.Generic;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;

namespace BRIRETO.Api.Impl.Subscriptions.Ticks
{
    internal interface IProcessTicks
    {
        IEnumerable<string> Process(TicksMsg msg);
    }
}
