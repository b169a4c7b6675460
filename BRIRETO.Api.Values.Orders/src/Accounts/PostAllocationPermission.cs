namespace BRIRETO.Api.Values.Accounts
{
    public enum PostAllocationPermission
    {
        None,
        PostAllocationExternalOnly
    }
}
