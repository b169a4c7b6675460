namespace BRIRETO.Api.Values.Orders
{
    public enum OrderSide
    {
        None,
        Buy,
        Sell,
        SellShort,
        BuyToCover,
        StrongBuy,
        StrongSell,
        Invalid
    }
}
