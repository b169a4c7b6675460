namespace BRIRETO.Api.Msgs.Contracts.Lookup
{
    /// <summary>Marker interface for criterion messages that are leaves of the symbol lookup expression tree.</summary>
    public interface ISymbolLookupCriterionMsg : ISymbolLookupExpressionMsg
    {
    }
}
