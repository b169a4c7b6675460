/*
 * Market depth snapshot: bid and ask sizes as uint lists, price levels as float lists, and the
 * last update time.
 */
using System;
using System.Collections.Generic;

namespace BRIRETO.Api.Subscriptions.Doms
{
    public interface IDom
    {
        IReadOnlyList<uint> BidSizes { get; }
        IReadOnlyList<uint> AskSizes { get; }
        IReadOnlyList<float> BidLevels { get; }
        IReadOnlyList<float> AskLevels { get; }
        DateTime LastUpdate { get; }
    }
}
