namespace BRIRETO.Api.Values.Risk
{
    public enum RiskLimitsType
    {
        None = 0,
        Locked = 1,
        LiquidationOnly = 2,
        Special = 3,
        Actual = 4,
        Limit = 5,
        Prospective = 6,
        Liquidation = 7,
        UnderReview = 8
    }
}
