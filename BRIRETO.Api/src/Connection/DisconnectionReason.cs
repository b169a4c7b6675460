/*
 * Lists the causes that a connection can give for being disconnected.
 */
namespace BRIRETO.Api.Connection
{
    public enum DisconnectionReason
    {
        SocketError,
        LoginFailure,
        ByAdmin,
        ByUser,
        ByAggregate
    }
}
