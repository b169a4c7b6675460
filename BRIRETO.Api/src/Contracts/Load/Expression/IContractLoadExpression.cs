namespace BRIRETO.Api.Contracts.Load.Expression
{
    /// <summary>A node of the contract load expression tree: a criterion or an operator joining two subtrees.</summary>
    public interface IContractLoadExpression
    {
    }
}
