using BRIRETO.Api.Values.Contracts.Continuous;

namespace BRIRETO.Api.Contracts.Continuous
{
    public interface IContinuousContractRule
    {
        SpotMonthSplicingRule SpotMonthRule { get; }
        ScheduleSplicingRule ScheduleRule { get; }
        /// <summary>
        /// Rule type indicating if this object holds spot month or schedule splicing rule data.
        /// </summary>
        SplicingRuleType RuleType { get; }
        /// <summary>
        /// Rule price adjustment type indicating if the continuous contracts splicing rule is adjusted (back or forward) or normal...
        /// </summary>
        SplicingRulePriceAdjustment Adjustment { get; }
        /// <summary>
        /// Whether or not this Continuous Contract Rule has been customized.
        /// </summary>
        bool IsUserDefined { get; }
    }
}
