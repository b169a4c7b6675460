/*
 * Declares the contract for sending a raw text command string to the server.
 */
namespace BRIRETO.Api.Internal.Impl.Commands
{
    internal interface ISendServerCommand
    {
        void Send(string message);
    }
}
