/*
 * Merges an incoming depth-of-market message into an existing one, bids and asks separately, and
 * takes the other message's timestamp. Each incoming level is matched to existing levels by price,
 * either exactly or, when tickPrecision is positive, within that precision. Matched levels take
 * the new size and unmatched levels are appended as copies. With noDelta, a zero size deletes the
 * matching levels instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs.Subscriptions;

namespace BRIRETO.Api.Impl.Subscriptions.Doms
{
    internal static class DomMsgExtensions
    {
        public static void Update(this DomMsg item, DomMsg other, bool noDelta, double tickPrecision)
        {
            item.Bids = GetUpdate(item.Bids, other.Bids, noDelta, tickPrecision);
            item.Asks = GetUpdate(item.Asks, other.Asks, noDelta, tickPrecision);
            item.Timestamp = other.Timestamp;
        }

        private static List<PriceLevelMsg> GetUpdate(List<PriceLevelMsg> dst, IEnumerable<PriceLevelMsg> src, bool nodelta, double tickPrecision)
        {
            Func<PriceLevelMsg, PriceLevelMsg, bool> equals = (a, b) => a.Price == b.Price ||
                                                                        (tickPrecision > 0 && GFTools.EqualDouble(a.Price, b.Price, tickPrecision));

            List<PriceLevelMsg> result = dst.ToList();
            foreach (PriceLevelMsg priceLevel in src)
            {
                // Without noDelta, a zero size is stored like any other size rather than removing
                // the level.
                if (nodelta && priceLevel.Size == 0)
                {
                    result.RemoveAll(l => equals(l, priceLevel));
                }
                else
                {
                    List<PriceLevelMsg> match = result.Where(l => equals(l, priceLevel)).ToList();
                    // Every matching level is updated, so several levels within the tolerance all
                    // take the new size.
                    match.ForEach(l => l.Size = priceLevel.Size);
                    if (!match.Any())
                        result.Add(Clone(priceLevel));
                }
            }
            return result;
        }

        private static PriceLevelMsg Clone(PriceLevelMsg priceLevelMsg)
        {
            return new PriceLevelMsg
            {
                Price = priceLevelMsg.Price,
                Size = priceLevelMsg.Size
            };
        }
    }
}
