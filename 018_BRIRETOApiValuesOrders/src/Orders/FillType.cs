namespace BRIRETO.Api.Values.Orders
{
    public enum FillType
    {
        Regular,
        Buy,
        Sell,
        Liquidate,
        LiquidateBuy,
        LiquidateSell,
        CompoundLegBuy,
        CompoundLegSell
    }
}
