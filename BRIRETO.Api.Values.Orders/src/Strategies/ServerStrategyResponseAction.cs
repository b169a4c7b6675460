namespace BRIRETO.Api.Values.Strategies
{
    public enum ServerStrategyResponseAction
    {
        NowActive,
        StateChanged
    }
}
