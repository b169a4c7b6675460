namespace BRIRETO.Api.Values.Risk
{
    public enum LimitType
    {
        MarginLevel,
        PriceTowards,
        PriceTowardsCount,
        Locked,
        LiqOnly,
        ClearOnly,
        MaxLiqOrderSize,
        PersonalRiskReport,
        MarketRestart,
        MarketRestartFutures,
        MaxDeltaPerContract
    }
}
