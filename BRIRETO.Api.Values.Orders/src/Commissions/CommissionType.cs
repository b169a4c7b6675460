namespace BRIRETO.Api.Values.Commissions
{
    public enum CommissionType
    {
        Regular,
        PerSide
    }
}
