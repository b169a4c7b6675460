using System.Collections.Generic;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Contracts.Continuous
{
    /// <summary>Defines a collection of switches on specific dates to specific contracts</summary>
    /// <remarks>If on a given date, there is an item for a contract that is not yet / no longer
    /// available for investment, the switch step will be skipped.</remarks>
    public class ScheduleSplicingRuleMsg
    {
        /// <summary>List of schedule items</summary>
        [Tag(1)]
        public List<ScheduleRuleItemMsg> Items;
    }
}
