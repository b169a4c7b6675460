/*
 * Holds a strategy's open orders and picks which of them the back-test trade engine should act on.
 * The intrabar views and Clear(bool) split orders by the sending strategy. GetHotOrders first
 * drops discarded orders. It then returns the first matching market order, or else up to two
 * priced orders chosen by FindBest. The second of these must differ from the first in side or
 * draft type. Several members change the list itself: GetHotOrders prunes it and can reorder it,
 * and IsEqual sorts both lists in place.
 */
using BRIRETO.Api.Values.Orders;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    /// <summary>
    /// Represents a list of open coprders.
    /// </summary>
    public class OrderList : List<StrategyOrder>
    {
        /// <summary>
        /// Internally used property.
        /// </summary>
        public StrategyOrder Last
        {
            get
            {
                // An empty list gives Count - 1 = -1, and the List indexer throws
                // ArgumentOutOfRangeException.
                return this[Count - 1];
            }
        }
        /// <summary>
        /// Returns orders generated from intrabar strategies.
        /// </summary>
        public System.Collections.Generic.IEnumerable<StrategyOrder> Intrabar
        {
            get
            {
                // An intrabar sender's order flagged OpenNextBar counts as non-intrabar.
                // NonIntrabar is the exact negation of this test, so each order appears in exactly
                // one of the two views.
                return this.Where(o => o.Sender.Intrabar && o.SignalFlags != SignalFlags.OpenNextBar);
            }
        }
        /// <summary>
        /// Returns orders generated from non-intrabar strategies.
        /// </summary>
        public System.Collections.Generic.IEnumerable<StrategyOrder> NonIntrabar
        {
            get
            {
                return this.Where(o => !o.Sender.Intrabar || o.SignalFlags == SignalFlags.OpenNextBar);
            }
        }
        /// <summary>
        /// Internally used method. Returns index in list of open orders.
        /// </summary>
        /// <param name="orderName"></param>
        /// <returns></returns>
        public int IndexOf(string orderName)
        {
            // When several orders share a name, the most recently added one is found. Returns -1
            // when none match.
            return FindLastIndex(order => order.OrderName == orderName);
        }
        /// <summary>
        /// Internally used method. Removes cancelled or filled orders.
        /// </summary>
        public void RemoveDiscarded(bool includingCancelled)
        {
            // Walks backwards so that RemoveAt never shifts an index that has not been visited
            // yet.
            for (var i = Count - 1; i >= 0; i--)
            {
                var order = this[i];
                if (order.Discarded || (includingCancelled && order.CurrentState == OrderState.Cancelled))
                {
                    RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Internally used method. Returns 1 or 2 orders used in single order execution mode..
        /// </summary>
        /// <param name="entryOrder"></param>
        /// <param name="onClose"></param>
        /// <param name="sideFilter"></param>
        /// <returns></returns>
        public OrderList GetHotOrders(StrategyOrder entryOrder, bool onClose, OrderSide sideFilter)
        {
            // This prunes the list itself. Callers get null for an empty list, but an empty
            // OrderList when nothing matches.
            RemoveDiscarded(false);
            if (Count == 0)
            {
                return null;
            }

            // With no entry order the search is for entry orders. Given one, it is for orders
            // bound to that entry or to no entry at all.
            var entryMode = true;
            string entryOrderName = null;
            if (entryOrder != null)
            {
                entryOrderName = entryOrder.OrderName;
                entryMode = false;
            }

            var result = new OrderList();

            Predicate<StrategyOrder> seek = order =>
            {
                // A Total order whose draft quantity is zero is never chosen.
                if (!order.Total || order.Draft.Quantity > 0)
                {
                    if (onClose == order.OnClose)
                    {
                        if (sideFilter == OrderSide.None || order.IsBuy == StrategyOrder.IsBuySide(sideFilter))
                        {
                            if (order.IsMarket)
                            {
                                // && binds tighter than ||. In entry mode only entry orders match;
                                // otherwise an unbound order or one naming this entry matches.
                                if (entryMode && order.IsEntry || (!entryMode && (string.IsNullOrEmpty(order.EntryOrderName) || order.EntryOrderName == entryOrderName)))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            };

            // Find returns the earliest match, so list order decides between equal candidates.
            var best = Find(seek);
            if (best != null)
            {
                result.Add(best);
                // The chosen entry is taken out, and every other matching market order becomes a
                // limit order at its last price. The chosen one is then appended, so it moves to
                // the end of the list.
                if (entryMode)
                {
                    Remove(best);
                    FindAll(seek).ForEach(SwitchToLimit);
                    Add(best);
                }
                return result;
            }

            // -1 when there is no entry order. An OpenNextBar order then qualifies in FindBest
            // whenever its GeneratedBar is 0 or more.
            var generatedBar = (entryOrder != null) ? entryOrder.GeneratedBar : -1;

            var order1 = FindBest(null, entryOrderName, generatedBar, onClose, sideFilter);
            if (order1 != null)
            {
                result.Add(order1);
                // order1 has the same side and type as itself, so it cannot be picked again.
                // order2 must be on the other side or have a different draft type.
                var order2 = FindBest(order1, entryOrderName, generatedBar, onClose, sideFilter);
                if (order2 != null)
                {
                    result.Add(order2);
                }
            }
            return result;
        }
        private StrategyOrder FindBest(StrategyOrder opposite, string EntryOrderName, int generatedBar, bool onClose, OrderSide sideFilter)
        {
            return FindBest(opposite, order =>
            {
                if (!order.Total || order.Draft.Quantity > 0)
                {
                    // OpenNextBar orders qualify only if generated after the entry's bar. With an
                    // entry at bar 10, an order from bar 10 fails and one from bar 11 passes.
                    if (order.SignalFlags != SignalFlags.OpenNextBar || generatedBar < order.GeneratedBar)
                    {
                        if (order.OnClose == onClose)
                        {
                            if (sideFilter == OrderSide.None || order.IsBuy == StrategyOrder.IsBuySide(sideFilter))
                            {
                                // An AnchorOnEntry order bound to this entry also needs the same
                                // GeneratedBar as the entry.
                                return string.IsNullOrEmpty(EntryOrderName) || string.IsNullOrEmpty(order.EntryOrderName) ||
                                    (order.EntryOrderName == EntryOrderName && (order.SignalFlags != SignalFlags.AnchorOnEntry || order.GeneratedBar == generatedBar));
                            }
                        }
                    }
                }
                return false;
            });
        }
        /// <summary>
        /// Seeks for the best order. If opposite is not null the function returns closest opposite order, otherwise returning the opisite side order.
        /// </summary>
        /// <param name="opposite"></param>
        /// <param name="Filter"></param>
        /// <returns></returns>
        public StrategyOrder FindBest(StrategyOrder opposite, Predicate<StrategyOrder> Filter)
        {
            StrategyOrder result = null;
            foreach (StrategyOrder order in this)
            {
                // Orders whose draft carries no price are skipped before the filter runs.
                if (order.Draft.GetPriceCount() > 0 && Filter(order))
                {
                    if (opposite == null || (opposite.IsBuy != order.IsBuy) || opposite.Draft.Type != order.Draft.Type)
                    {
                        // The smallest PriceDelta wins. On a tie a later entry order replaces the
                        // current pick, while a later non-entry order does not.
                        if (result == null || result.PriceDelta > order.PriceDelta || (result.PriceDelta.EqualDouble(order.PriceDelta) && order.IsEntry))
                        {
                            result = order;
                        }
                    }
                }
            }
            return result;
        }
        private static void SwitchToLimit(StrategyOrder order)
        {
            // The draft is rewritten in place, so the change is seen by everyone holding this
            // order.
            order.Draft.Type = BRIRETO.Api.Values.Orders.OrderType.Limit;
            order.Draft.Price = order.LastPrice;
        }
        internal OrderList Clone(bool deep)
        {
            var result = new OrderList();
            foreach (var order in this)
            {
                result.Add(order.Clone(deep));
            }
            return result;
        }
        private static int CompareOrders(StrategyOrder order1, StrategyOrder order2)
        {
            return CompareOrders(order1, order2, true);
        }
        private static int CompareOrders(StrategyOrder order1, StrategyOrder order2, bool compareOCO)
        {
            // Orders are ordered by name, then by the draft's text, then optionally by their OCO
            // partner.
            var result = order1.OrderName.CompareTo(order2.OrderName);
            if (result == 0)
            {
                result = order1.Draft.ToString().CompareTo(order2.Draft.ToString());
                if (result == 0)
                {
                    if (compareOCO)
                    {
                        // If both partners are equal (including both null), the result is 0. A
                        // missing partner sorts first.
                        if (order1.OCO == order2.OCO)
                        {
                            result = 0;
                        }
                        else if (order1.OCO == null)
                        {
                            result = -1;
                        }
                        else if (order2.OCO == null)
                        {
                            result = 1;
                        }
                        else
                        {
                            // The partners are compared with compareOCO false, so two orders that
                            // point at each other cannot recurse without end.
                            result = CompareOrders(order1.OCO, order2.OCO, false);
                        }
                    }
                }
            }
            return result;
        }
        internal bool IsEqual(OrderList execution, bool compareOCO)
        {
            if (Count != execution.Count)
            {
                return false;
            }
            Comparison<StrategyOrder> compare = (x, y) => CompareOrders(x, y, compareOCO);

            // Both lists are sorted in place, so the result does not depend on their earlier order
            // but both lists keep the new order.
            Sort(compare);
            execution.Sort(compare);

            for (int i = 0; i < Count; i++)
            {
                if (compare(this[i], execution[i]) != 0)
                {
                    return false;
                }
            }
            return true;
        }

        public void Clear(bool intrabarOrdersOnly)
        {
            if (intrabarOrdersOnly)
            {
                for (int i = Count - 1; i >= 0; i--)
                {
                    // Unlike the Intrabar property, this tests only Sender.Intrabar, so
                    // OpenNextBar orders from intrabar strategies are removed too.
                    if (this[i].Sender.Intrabar)
                    {
                        RemoveAt(i);
                    }
                }
            }
            else
            {
                Clear();
            }
        }
        internal void Assign(StrategyPosition sp)
        {
            foreach (var order in this)
            {
                order.Position = sp;
            }
        }
        internal void UpdateGenerated(OrderList srcOrders)
        {
            // Pairs orders by index. This list must have at least srcOrders.Count entries, or the
            // indexer throws.
            for (int i = 0; i < srcOrders.Count; i++)
            {
                var order = this[i];
                var srcOrder = srcOrders[i];
                // Copying is skipped when srcOrders[i] is a copy of this very order.
                if (order != srcOrder.Original)
                {
                    order.GeneratedBar = srcOrder.GeneratedBar;
                    order.GeneratedTime = srcOrder.GeneratedTime;
                    order.Original = srcOrder.Original;
                    order.EntryOrder = srcOrder.EntryOrder;
                }
            }
        }
        internal void Remove(string p)
        {
            // Removes every order with this name, whereas IndexOf(string) finds only the last one.
            for (var i = Count - 1; i >= 0; i--)
            {
                if (this[i].OrderName == p)
                {
                    RemoveAt(i);
                }
            }
        }
        internal void Check()
        {
            foreach (StrategyOrder order in this)
            {
                order.Check();
            }
        }
    }
}
