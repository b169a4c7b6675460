/*
 * Rule giving the days before expiration at which to switch; TimeSlicer reads Delta only when
 * building chunks.
 */
namespace BRIRETO.Domain.Common.Splicing
{
    public class SpotMonthSplicingRule : SplicingRule
    {
        public SpotMonthSplicingRule(int delta)
        {
            Delta = delta;
        }

        public int Delta { get; set; }

        public override SplicingRuleType SplicingRuleType => SplicingRuleType.SpotMonth;
    }
}
