namespace BRIRETO.Api.Values.Contracts.Continuous
{
    public enum SplicingRuleType
    {
        SpotMonth,
        Schedule
    }
}
