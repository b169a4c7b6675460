namespace BRIRETO.Api.Contracts.Load.Expression
{
    /// <summary>How a contract load request groups its result.</summary>
    public interface IContractLoadGroupDescription
    {
    }
}
