namespace BRIRETO.Api.Values.Strategies
{
    public enum ServerStrategyState
    {
        Pending,
        Active,
        Stopping,
        Ended,
        Terminated
    }
}
