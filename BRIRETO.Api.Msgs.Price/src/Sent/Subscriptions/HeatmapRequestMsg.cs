/*
 * Sent request with a subscribe flag and a list of contract IDs it applies to.
 */
using BRIRETO.ProtoSharp.Tags;
using System.Collections.Generic;

namespace BRIRETO.Api.Msgs.Price.Sent.Subscriptions
{
    public class HeatmapRequestMsg : IPriceRequestMsg
    {
        [Tag(1)]
        public bool IsSubscribe;

        [Tag(2)]
        public List<int> ContractIDs;
    }
}
