namespace BRIRETO.Api.Values.Strategies
{
    public enum ServerStrategyStopReason
    {

    }
}
