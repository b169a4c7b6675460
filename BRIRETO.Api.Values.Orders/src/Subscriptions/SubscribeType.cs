namespace BRIRETO.Api.Values.Subscriptions
{
    public enum SubscribeType
    {
        None,
        Subscribe,
        Unsubscribe,
        Reset,
        Load,
        GetInfo
    }
}
