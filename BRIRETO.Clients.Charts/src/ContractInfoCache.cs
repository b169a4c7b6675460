/*
 * Holds bar lists per subscription ID while a subscription's data is being collected, and offers
 * helpers to convert, merge and de-overlap bar lists. AppendCache opens an entry. AddBars then
 * buffers each non-empty list, and on a null or empty list returns the buffered lists and removes
 * the entry; Merge can join these into one list. Subscriptions without an entry pass their list
 * straight through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Subscriptions;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Clients.Charts.Utils;
using Bar = BRIRETO.Clients.Charts.Utils.Bar;

namespace BRIRETO.Clients.Charts
{
	internal class ContractInfoCache: Dictionary<SubscriptionID, List<BarList>>
	{
		/// <summary>
		/// AddBars is an iterator, so nothing is buffered, returned or removed until the caller
		/// enumerates the result.
		/// </summary>
		public IEnumerable<BarList> AddBars(ISubscription subscription, BarList list)
        {
            if (TryGetValue(subscription.ID, out var lists))
            {
                if (list != null && list.Count > 0)
                    lists.Add(list);
                else
                {
                    foreach (var l in lists)
                        yield return l;
                    Remove(subscription.ID);
                }
            }
            else
                yield return list;
        }

        /// <summary>
        /// Appends every later list onto the first one, adjusting overlapping head times first, and
        /// yields that single list; an empty input yields nothing. The first list is modified in
        /// place.
        /// </summary>
        public static IEnumerable<BarList> Merge(IEnumerable<BarList> lists)
        {
            var e = lists.GetEnumerator();
            if (e.MoveNext())
            {
                var result = e.Current;
                while (e.MoveNext())
                {
                    var list = e.Current;
                    BarListOptimizeHeadTimes(list, result.Last);
                    result.AddRange(list);
                }
                
                yield return result;
            }
        }

		public void AppendCache(ISubscription subscription)
		{
			if (!ContainsKey(subscription.ID))
				Add(subscription.ID, new List<BarList>());
		}

		public void RemoveCache(SubscriptionID subscriptionID)
		{
			if (ContainsKey(subscriptionID))
				Remove(subscriptionID);
		}

		/// <summary>
		/// Converts API bars to chart bars with time and close timestamp in local time, sorted by
		/// the bars' default ordering.
		/// </summary>
		public static BarList ConvertBarsToBarList(IReadOnlyList<Api.Subscriptions.Bars.Bar> bars)
	    {
            var list = new BarList();
            list.AddRange(bars.Select(b =>
            {
                var lvBar = new Bar(b);
                lvBar.Time = lvBar.Time.ToLocalTime();
                lvBar.CloseTimestamp = lvBar.CloseTimestamp.ToLocalTime();
                return lvBar;
            }).OrderBy(x => x));
            return list;
        }
        /// <summary>
        /// Moves a list's start strictly after lastTime when its head lies less than one second
        /// before lastTime, or at it. Example: lastTime 10:00:00.5 with bars at 10:00:00.2 and
        /// 10:00:00.5 gives lastTime+1 tick and lastTime+2 ticks. A list starting after lastTime,
        /// or one second or more before it, is left alone. Shifting stops at the first bar already
        /// later than its predecessor.
        /// </summary>
        public static void BarListOptimizeHeadTimes(BarList list, DateTime lastTime)
        {
            if (list.Count == 0 || list.First > lastTime)
                return;

            if ((lastTime - list.First).TotalSeconds >= 1)
                return;

            list[0].Time = lastTime.AddTicks(1);
            list[0].CloseTimestamp = list[0].Time;

            for (var i = 1; i < list.Count; i++)
            {
                if (list[i].Time > list[i - 1].Time)
                    break;

                list[i].Time = list[i - 1].Time.AddTicks(1);
                list[i].CloseTimestamp = list[i].Time;
            }
        }
    }
}
