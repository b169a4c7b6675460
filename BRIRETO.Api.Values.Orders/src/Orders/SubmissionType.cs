namespace BRIRETO.Api.Values.Orders
{
    public enum SubmissionType
    {
        None,
        Manual,
        Automatic,
        Instant,
        Single
    }
}
