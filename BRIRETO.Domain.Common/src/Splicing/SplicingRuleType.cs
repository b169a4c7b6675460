/*
 * Selects whether splicing follows the spot month or a schedule.
 */
namespace BRIRETO.Domain.Common.Splicing
{
    public enum SplicingRuleType
    {
        SpotMonth,
        Schedule,
    }
}
