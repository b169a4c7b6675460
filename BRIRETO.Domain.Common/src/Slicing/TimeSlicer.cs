/*
 * Builds one chunk per calendar month, ordered by expiration date. Each chunk ends Delta days
 * before its month's expiration day at the border time, and the next chunk starts there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Domain.Common.Contracts;
using BRIRETO.Domain.Common.Splicing;

namespace BRIRETO.Domain.Common.Slicing
{
    public class TimeSlicer : Slicer
    {
        private readonly SpotMonthSplicingRule _rule;

        private readonly TimeSpan _borderTime;

        public TimeSlicer(IReadOnlyList<IContractMonth> productCalendar, TimeSpan borderTime,
            SpotMonthSplicingRule rule)
        {
            _rule = rule;
            _borderTime = borderTime;
            InitRanges(OrderProductCalendar(productCalendar).ToList());
        }

        public override void Update(IReadOnlyList<IContractMonth> productCalendar)
        {
            InitRanges(OrderProductCalendar(productCalendar).ToList());
        }

        private void InitRanges(IReadOnlyList<IContractMonth> productCalendar)
        {
            Chunks = new Chunk[productCalendar.Count];
            var previousDateTime = DateTime.MinValue;
            for (int index = 0; index < Chunks.Length; index++)
            {
                var product = productCalendar[index];
                // With Delta 3 and border 17:00, a month expiring at any hour of a day switches at
                // 17:00 three days earlier. Results before DateTime.MinValue clamp to it.
                var switchDateTime = SubtractWithBoundaries(product.ExpirationDate.Date + _borderTime,
                    TimeSpan.FromDays(_rule.Delta));

                Chunks[index] = new Chunk(previousDateTime, switchDateTime, product);
                previousDateTime = switchDateTime;
            }
        }
    }
}
