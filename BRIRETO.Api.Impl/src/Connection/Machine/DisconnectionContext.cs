/*
 * Base type for disconnection causes; the subclasses are told apart by their type in pattern
 * matches, and these two carry no data.
 */
namespace BRIRETO.Api.Impl.Connection.Machine
{
    internal abstract class DisconnectionContext {}
    internal class InvalidStateDisconnectionContext : DisconnectionContext {}
    
    internal class UserDisconnectionContext : DisconnectionContext {}
}
