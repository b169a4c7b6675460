namespace BRIRETO.Api.Values.AllocBlock
{
    public enum AllocationRule
    {
        AssignEqually,
        AssignProRata,
        Fixed
    }
}
