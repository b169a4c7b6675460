/*
 * Extended list type holding the rules that the rule list view edits.
 */
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
    public class DailyLossRuleList : BaseExtList<DailyLossRule>
    {
    }
}
