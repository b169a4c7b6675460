namespace BRIRETO.Api.Values.Orders
{
    public enum OSOGroupingMethod
    {
        TriggerImmediately,
        HoldUntilFirstOrderFill,
        SingleOCO,
        Linked
    }
}
