namespace BRIRETO.Api.Values.Orders
{
    public enum OrderFlags
    {
        None,
        GTC,
        GTD,
        Day,
        IOC,
        FillOrKill,
        Limit,
        AddToBook,
        MarketInterval,
        ManualOrder
    }
}
