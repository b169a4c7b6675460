namespace BRIRETO.Api.Values.Orders
{
    public enum FillType
    {
        Regular,
        CompoundLegBuy,
        CompoundLegSell
    }
}
