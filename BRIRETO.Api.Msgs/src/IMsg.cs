namespace BRIRETO.Api.Msgs
{
    /// <summary>Marker of every message that travels between the client and a server.</summary>
    public interface IMsg
    {
    }
}
