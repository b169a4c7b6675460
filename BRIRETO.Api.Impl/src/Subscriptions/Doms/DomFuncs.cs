/*
 * Maintains DOM snapshots from DOM messages. Each DOM keeps its stored message in Last: a delta
 * message is merged into it level by level, and a full message replaces it. After either case, the
 * DOM's sorted size and price lists are rebuilt from Last, with every price shifted by a delta.
 * Continuous contracts use that delta to follow a sub-contract's book at an offset.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Msgs.Subscriptions;
using DomMsg = BRIRETO.Api.Msgs.Price.Received.Subscriptions.DomMsg;

namespace BRIRETO.Api.Impl.Subscriptions.Doms
{
    internal static class DomFuncs
    {
        /// <summary>
        /// Builds a new DOM from the source's last message only, shifted by delta; a source with no
        /// message yields an empty DOM. The copy's Last is the same message instance as the
        /// source's.
        /// </summary>
        public static DOM GetUpdatedCopy(DOM dom, float delta, IApiLog log)
        {
            var res = new DOM();
            if (dom.Last != null)
            {
                UpdateDelta(res, dom.Last, delta, log);
            }

            return res;
        }


        /// <summary>
        /// Matches prices within tickPrecision and shifts nothing; ProcessDom passes a quarter of
        /// the tick size.
        /// </summary>
        public static void UpdateTickPrecision(DOM dom, DomMsg response, double tickPrecision, IApiLog log)
        {
            Update(dom, response, 0, tickPrecision, log);
        }


        /// <summary>
        /// Shifts prices by delta and matches only exact prices, since tickPrecision is 0 here.
        /// </summary>
        public static void UpdateDelta(DOM dom, DomMsg response, float delta, IApiLog log)
        {
            Update(dom, response, delta, 0, log);
        }


        private static void Update(DOM dom, DomMsg response, float delta, double tickPrecision, IApiLog log)
        {
            // A delta message that arrives with no stored message is logged and ignored, leaving
            // the DOM unchanged.
            if (response.Delta)
            {
                if (dom.Last == null)
                {
                    log.LogCore($"Unexpected DOM delta for {response.ContractID}");
                    return;
                }

                Update(dom.Last, response, tickPrecision);
            }
            else
            {
                dom.Last = response;
            }

            SetDOM(dom, dom.Last, delta);
        }

        private static int CompareLevels(PriceLevelMsg x, PriceLevelMsg y, bool asc)
        {
            var c = x.Price.CompareTo(y.Price);
            return asc ? c : -c;
        }

        /// <summary>
        /// Bids are sorted from highest to lowest price and asks from lowest to highest, in place
        /// on the message's own lists. Example: bids 99, 101 and 100 with a delta of 0.5 give
        /// BidLevels 101.5, 100.5, 99.5.
        /// </summary>
        private static void SetDOM(DOM dom, DomMsg response, float delta)
        {
            response.Bids.Sort((x, y) => CompareLevels(x, y, false));
            response.Asks.Sort((x, y) => CompareLevels(x, y, true));
            dom.BidSizes = response.Bids.Select(x => x.Size).ToList();
            dom.BidLevels = response.Bids.Select(x => x.Price + delta).ToList();
            dom.AskSizes = response.Asks.Select(x => x.Size).ToList();
            dom.AskLevels = response.Asks.Select(x => x.Price + delta).ToList();
            dom.LastUpdate = response.Timestamp;
        }


        private static void Update(DomMsg dst, DomMsg src, double tickPrecision)
        {
            dst.Bids = GetUpdate(dst.Bids, src.Bids, tickPrecision);
            dst.Asks = GetUpdate(dst.Asks, src.Asks, tickPrecision);
            dst.Timestamp = src.Timestamp;
        }


        /// <summary>
        /// Works on a copy of the destination list, but changed sizes are written into the existing
        /// level objects. Example: dst 100x5, 101x3 and src 100x0, 101x7, 102x4 give 101x7, 102x4.
        /// Level 100 is removed because its size is 0, and 102 is appended unsorted, which is why
        /// SetDOM sorts afterwards.
        /// </summary>
        private static List<PriceLevelMsg> GetUpdate(List<PriceLevelMsg> dst, List<PriceLevelMsg> src,
            double tickPrecision)
        {
            var res = dst.ToList();

            // Exact equality is tried first. With a tickPrecision of 0 or less, only exact prices
            // match; otherwise GFTools.EqualDouble compares them using tickPrecision.
            bool comp(PriceLevelMsg a, PriceLevelMsg b)
            {
                if (a.Price == b.Price)
                    return true;

                if (tickPrecision <= 0)
                    return false;

                return GFTools.EqualDouble(a.Price, b.Price, tickPrecision);
            }


            foreach (var srcPriceLevel in src)
            {
                if (srcPriceLevel.Size == 0)
                {
                    res.RemoveAll(dstPriceLevel => comp(dstPriceLevel, srcPriceLevel));
                    continue;
                }

                var dstPriceLevels = res.Where(dstPriceLevel => comp(dstPriceLevel, srcPriceLevel)).ToList();
                dstPriceLevels.ForEach(priceLevel => priceLevel.Size = srcPriceLevel.Size);
                if (!dstPriceLevels.Any())
                {
                    // A clone is stored so the result keeps no reference to the incoming message's
                    // levels.
                    res.Add(Clone(srcPriceLevel));
                }
            }

            return res;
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
