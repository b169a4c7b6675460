/*
 * Immutable schedule entry giving a contract ID, the day to switch to it, and whether
 * ScheduleSlicer uses it.
 */
using System;

namespace BRIRETO.Domain.Common.Splicing
{
    public class ScheduleRuleItem
    {
        public ScheduleRuleItem(int contractID, DateTime switchDate, bool isEnabled)
        {
            ContractID = contractID;
            SwitchDate = switchDate;
            IsEnabled = isEnabled;
        }

        public int ContractID { get; }

        public DateTime SwitchDate { get; }

        public bool IsEnabled { get; }
    }
}
