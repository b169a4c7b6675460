namespace BRIRETO.Api.Values.PostAlloc
{
    public enum PostAllocationState
    {
        None,
        NotAllocated,
        Incomplete,
        Complete
    }
}
