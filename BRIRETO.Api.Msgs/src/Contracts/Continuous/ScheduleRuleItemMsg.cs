using System;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Contracts.Continuous
{
    /// <summary>Defines a schedule switch to a specific contract on a specific date</summary>
    public class ScheduleRuleItemMsg
    {
        /// <summary>ID of a contract to switch to</summary>
        [Tag(1)]
        public int ContractID;
        /// <summary>Date on which switch should happen</summary>
        [Tag(2)]
        public DateTime SwitchDate;
        /// <summary>If not set, this schedule switch is disabled</summary>
        [Tag(3)]
        public bool IsEnabled;
    }
}
