namespace BRIRETO.Api.Values.Orders
{
    public enum CommandType
    {
        Unknown,
        Create,
        Modify,
        Cancel,
        Stop,
        ExecutionReport
    }
}
