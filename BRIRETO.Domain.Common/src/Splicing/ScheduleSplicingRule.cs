/*
 * Schedule rule whose items are copied and sorted by switch date on construction, with ties kept
 * in input order; ScheduleSlicer relies on this order.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Domain.Common.Splicing
{
    public class ScheduleSplicingRule : SplicingRule
    {
        public ScheduleSplicingRule(IReadOnlyList<ScheduleRuleItem> items)
        {
            Items = items.OrderBy(i => i.SwitchDate).ToList();
        }

        public override SplicingRuleType SplicingRuleType => SplicingRuleType.Schedule;

        public IReadOnlyList<ScheduleRuleItem> Items { get; }
    }
}
