namespace BRIRETO.Api.Msgs.Contracts.Load
{
    /// <summary>Marker interface for the ways a contract load request groups its result.</summary>
    public interface IContractLoadGroupDescriptionMsg
    {
    }
}
