namespace BRIRETO.Api.Values.Monitoring
{
    public enum SignalStatus
    {
        New = 0,
        Owned = 1,
        Resolved = 2,
        Ignore = 3
    }
}
