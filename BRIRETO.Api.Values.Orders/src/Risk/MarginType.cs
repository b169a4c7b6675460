namespace BRIRETO.Api.Values.Risk
{
    public enum MarginType
    {
        Absolute,
        Percentage
    }
}
