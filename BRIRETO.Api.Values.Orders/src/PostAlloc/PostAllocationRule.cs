namespace BRIRETO.Api.Values.PostAlloc
{
    public enum PostAllocationRule
    {
        Default,
        Allocate,
        AllOrNone
    }
}
