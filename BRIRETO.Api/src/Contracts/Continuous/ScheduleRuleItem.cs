/*
 * One entry of a schedule-based splicing rule: a contract ID, the date to switch at, and whether
 * the entry is enabled. Only the contract ID is checked; a null one throws.
 */
using System;

namespace BRIRETO.Api.Contracts.Continuous
{
    public sealed class ScheduleRuleItem
    {
        public ScheduleRuleItem(ContractID contractID, DateTime switchDate, bool isEnabled)
        {
            ContractID = contractID ?? throw new ArgumentNullException(nameof(contractID));
            SwitchDate = switchDate;
            IsEnabled = isEnabled;
        }

        public ContractID ContractID { get; }

        public DateTime SwitchDate { get; }

        public bool IsEnabled { get; }
    }
}
