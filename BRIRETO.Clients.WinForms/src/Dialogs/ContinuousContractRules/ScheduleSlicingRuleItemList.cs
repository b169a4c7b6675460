/*
 * A plain list type for DisplayableScheduleRuleItem rows that adds no members of its own.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Dialogs.ContinuousContractRules
{
    public class ScheduleSlicingRuleItemList
        : ExtList<DisplayableScheduleRuleItem>
    {
        public ScheduleSlicingRuleItemList() { }
    }
}
