namespace BRIRETO.Api.Values.Contracts.Continuous
{
    public enum SplicingRulePriceAdjustment
    {
        AllHours
    }
}
