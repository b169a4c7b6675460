using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Values.Display;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Dialogs.ContinuousContractRules
{
    public class ScheduleSlicingRuleItemList
        : ExtList<DisplayableScheduleRuleItem>
    {
        public ScheduleSlicingRuleItemList() { }
    }
}
