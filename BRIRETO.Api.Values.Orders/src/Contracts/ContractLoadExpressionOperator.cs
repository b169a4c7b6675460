namespace BRIRETO.Api.Values.Contracts
{
    public enum ContractLoadExpressionOperator
    {
        And,
        Or
    }
}
