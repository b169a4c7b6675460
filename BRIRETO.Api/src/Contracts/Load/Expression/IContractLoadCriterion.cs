namespace BRIRETO.Api.Contracts.Load.Expression
{
    /// <summary>A leaf of the contract load expression tree.</summary>
    public interface IContractLoadCriterion : IContractLoadExpression
    {
    }
}
