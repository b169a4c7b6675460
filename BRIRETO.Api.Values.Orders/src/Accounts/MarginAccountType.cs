namespace BRIRETO.Api.Values.Accounts
{
    public enum MarginAccountType
    {
        Unspecified = 0,
        Hedger = 1,
        Speculator = 2,
        Omnibus = 3,
        Other = 4
    }
}
