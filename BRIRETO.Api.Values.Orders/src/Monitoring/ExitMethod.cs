namespace BRIRETO.Api.Values.Monitoring
{
    public enum ExitMethod
    {
        BasicExit,
        ExitStrategy
    }
}
