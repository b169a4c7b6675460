using System;
using System.Collections.Generic;
using BRIRETO.Api.Subscriptions.Doms;
using DomMsg = BRIRETO.Api.Msgs.Price.Received.Subscriptions.DomMsg;

namespace BRIRETO.Api.Impl.Subscriptions.Doms
{
    /// <summary>
    ///     Depth of market of a contract: the last full message (kept to apply deltas) and its levels.
    /// </summary>
    internal class DOM : IDom
    {
        public DomMsg Last { get; set; }
        public IReadOnlyList<uint> BidSizes { get; set; } = new List<uint>();
        public IReadOnlyList<uint> AskSizes { get; set; } = new List<uint>();
        public IReadOnlyList<float> BidLevels { get; set; } = new List<float>();
        public IReadOnlyList<float> AskLevels { get; set; } = new List<float>();
        public DateTime LastUpdate { get; set; }
    }
}
