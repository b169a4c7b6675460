namespace BRIRETO.Api.Contracts.Lookup.Expression
{
    /// <summary>A node of the symbol lookup expression tree: a criterion or an operator joining two subtrees.</summary>
    public interface ISymbolLookupExpression
    {
    }
}
