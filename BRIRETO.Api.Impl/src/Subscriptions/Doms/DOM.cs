using System;
using System.Collections.Generic;
using BRIRETO.Api.Subscriptions.Doms;
using DomMsg = BRIRETO.Api.Msgs.Price.Received.Subscriptions.DomMsg;

namespace BRIRETO.Api.Impl.Subscriptions.Doms
{
    /// <summary>A contract's depth of market: sizes and prices per level (best first), set by <see cref="DomFuncs"/> from the last full message.</summary>
    internal class DOM : IDom
    {
        /// <summary>The last message with deltas merged in; the levels are built from it.</summary>
        internal DomMsg Last { get; set; }

        public List<uint> BidSizes { get; set; } = new List<uint>();
        public List<uint> AskSizes { get; set; } = new List<uint>();
        public List<float> BidLevels { get; set; } = new List<float>();
        public List<float> AskLevels { get; set; } = new List<float>();
        public DateTime LastUpdate { get; set; }

        IReadOnlyList<uint> IDom.BidSizes => BidSizes;
        IReadOnlyList<uint> IDom.AskSizes => AskSizes;
        IReadOnlyList<float> IDom.BidLevels => BidLevels;
        IReadOnlyList<float> IDom.AskLevels => AskLevels;
    }
}
