/*
 * Changes how continuous contracts are spliced. It submits a spot month or schedule splicing rule
 * template, restores a base contract's default rule, or requests its product calendar. Events are
 * raised when a rule changes or a product calendar is updated.
 */
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Contracts.Continuous
{
    public interface IContinuousContractsApi
    {
        event GFApiEventHandler<ContinuousContractRuleChangedEventArgs> RuleChanged;
        event GFApiEventHandler<ProductCalendarUpdatedEventArgs> ProductCalendarUpdated;
        void SubmitSpotMonthSplicingRule(SpotMonthSplicingRuleTemplate spotMonthSplicingRuleTemplate);
        void SubmitScheduleSplicingRule(ScheduleSplicingRuleTemplate scheduleSplicingRuleTemplate);
        void RestoreDefaultRule(BaseContractID baseContractID);
        void RequestProductCalendar(BaseContractID baseContractID);
    }
}
