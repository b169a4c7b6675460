namespace BRIRETO.Api.Values.Orders
{
    public enum ExecInst
    {
        None,
        MarketPrice,
        NotReported
    }
}
