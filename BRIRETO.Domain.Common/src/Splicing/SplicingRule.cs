/*
 * Base rule type; Slicer.Create picks the slicer from SplicingRuleType.
 */
namespace BRIRETO.Domain.Common.Splicing
{
    public abstract class SplicingRule
    {
        public abstract SplicingRuleType SplicingRuleType { get; }
    }
}
