namespace BRIRETO.Api.Msgs.Contracts.Load
{
    /// <summary>Marker interface for criterion messages that are leaves of the load expression tree.</summary>
    public interface IContractLoadCriterionMsg : IContractLoadExpressionMsg
    {
    }
}
