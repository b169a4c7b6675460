/*
 * A disconnection context that adds nothing to its base class.
 */
namespace BRIRETO.Api.Impl.Connection.Machine
{
    internal class AdminDisconnectionContext : DisconnectionContext
    {
        public AdminDisconnectionContext() : base()
        {
        }
    }
}
