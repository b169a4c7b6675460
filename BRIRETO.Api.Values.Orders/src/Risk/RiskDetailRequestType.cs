namespace BRIRETO.Api.Values.Risk
{
    public enum RiskDetailRequestType
    {
        Approve,
        ModifyData
    }
}
