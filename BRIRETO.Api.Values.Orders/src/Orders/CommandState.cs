namespace BRIRETO.Api.Values.Orders
{
    public enum CommandState
    {
        Unknown,
        Waiting,
        Pending,
        Sent,
        Submitted,
        ReceivedFromServer,
        Accepted,
        Active,
        Succeeded,
        Rejected,
        Fail
    }
}
