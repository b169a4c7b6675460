/*
 * Builds chunks from a dated switching schedule. Each enabled rule item whose contract ID matches
 * a month in the product calendar closes one chunk on its switch day at the border time. Items
 * arrive from the rule in switch-date order, and the calendar is sorted by contract ID so each
 * item is found by binary search. Update rebuilds the chunks from a new calendar with the same
 * rule and border time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Common.Contracts;
using BRIRETO.Domain.Common.Splicing;

namespace BRIRETO.Domain.Common.Slicing
{
    public class ScheduleSlicer : Slicer
    {
        private readonly ScheduleSplicingRule _rule;

        private readonly TimeSpan _borderTime;

        /// <summary>
        /// Orders contract months by ContractID only, with nulls first; the sort and the lookup
        /// share it so they agree.
        /// </summary>
        private static readonly IComparer<IContractMonth> ContractMonthComparer = new ContractMonthIDComparer();

        public ScheduleSlicer(IReadOnlyList<IContractMonth> productCalendar, TimeSpan borderTime,
            ScheduleSplicingRule rule)
        {
            _borderTime = borderTime;
            _rule = rule;
            InitRanges(productCalendar.ToList());
        }

        private void InitRanges(IReadOnlyList<IContractMonth> productCalendar)
        {
            // Sized for every rule item; slots left by disabled or unmatched items are trimmed off
            // at the end.
            var chunks = new Chunk[_rule.Items.Count];
            int index = 0;
            var previousDateTime = DateTime.MinValue;
            var sortedProducts = productCalendar.ToList();
            sortedProducts.Sort(ContractMonthComparer);
            foreach (var item in _rule.Items.Where(r => r.IsEnabled))
            {
                // Binary search of contact month with ID equal to item.ContractID
                int j = sortedProducts.BinarySearch(
                    new SlicerContractMonth(item.ContractID, DateTime.MinValue, 0), ContractMonthComparer);
                // A negative result means no month has this ID and the item is skipped, so the
                // next chunk starts at the last kept switch.
                IContractMonth product = j >= 0 && j < sortedProducts.Count ? sortedProducts[j] : null;
                if (product != null)
                {
                    // A switch date at 10:30 with a border time of 17:00 gives 17:00 on that same
                    // day.
                    var switchDateTime = item.SwitchDate.Date + _borderTime;
                    chunks[index] = new Chunk(previousDateTime, switchDateTime, product);

                    previousDateTime = switchDateTime;
                    index++;
                }
            }
            Chunks = new Chunk[index];
            Array.Copy(chunks, Chunks, index);
        }

        public override void Update(IReadOnlyList<IContractMonth> productCalendar)
        {
            InitRanges(productCalendar);
        }

        private class ContractMonthIDComparer : IComparer<IContractMonth>
        {
            public int Compare(IContractMonth x, IContractMonth y)
            {
                if (x == null)
                {
                    if (y == null)
                        return 0;
                    return -1;
                }
                if (y == null)
                    return 1;
                return x.ContractID.CompareTo(y.ContractID);
            }
        }
    }
}
