/*
 * Submits a continuous-contract rule built from one of two templates, spot-month splicing or
 * schedule splicing.
 */
using BRIRETO.Api.Contracts.Continuous;

namespace BRIRETO.Api.Impl.Contracts.Continuous
{
    internal interface ISubmitContinuousContractRule
    {
        void SubmitSpotMonth(SpotMonthSplicingRuleTemplate template);
        void SubmitSchedule(ScheduleSplicingRuleTemplate template);
    }
}
