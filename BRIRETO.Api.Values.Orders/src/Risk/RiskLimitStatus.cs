namespace BRIRETO.Api.Values.Risk
{
    public enum RiskLimitStatus
    {
        New,
        UnderReview,
        Approved,
        Admitted,
        Active
    }
}
