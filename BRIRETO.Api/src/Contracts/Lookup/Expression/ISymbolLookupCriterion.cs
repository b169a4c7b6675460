namespace BRIRETO.Api.Contracts.Lookup.Expression
{
    /// <summary>A leaf of the symbol lookup expression tree.</summary>
    public interface ISymbolLookupCriterion : ISymbolLookupExpression
    {
    }
}
