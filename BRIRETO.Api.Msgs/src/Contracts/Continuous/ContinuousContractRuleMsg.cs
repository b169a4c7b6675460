using BRIRETO.Api.Values.Contracts.Continuous;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Contracts.Continuous
{
    /// <summary>Describes rollover rule for a set of contracts</summary>
    /// <remarks>Rule includes: schedule, spot month, and roll-back adjustment</remarks>
    public class ContinuousContractRuleMsg
    {
        /// <summary>The base contract that this rule is applied to</summary>
        [Tag(1)]
        public int BaseContractID;
        /// <summary>Specifies how to adjust expired contract price versus new contract</summary>
        [Tag(2)]
        public SplicingRulePriceAdjustment Adjustment;
        /// <summary>Specifies any schedule switches</summary>
        [Tag(3)]
        public ScheduleSplicingRuleMsg ScheduleRule;
        /// <summary>Specifies the spot-month rule</summary>
        [Tag(4)]
        public SpotMonthSplicingRuleMsg SpotMonthRule;

    }
}
