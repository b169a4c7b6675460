/*
 * Controls one server connection: Connect with a ConnectionContext, Disconnect, and flags for
 * closed, connecting and connected. Login results and disconnection arrive as events, and the
 * logged-in CurrentUser and admin flag are exposed.
 */
using BRIRETO.Api.Users;
using BRIRETO.Api.Utils;

namespace BRIRETO.Api.Connection
{
    public interface IServerConnectionApi
    {
        event GFApiEventHandler<LoginCompleteEventArgs> LoginCompleted;
        event GFApiEventHandler<LoginFailedEventArgs> LoginFailed;
        event GFApiEventHandler<DisconnectedEventArgs> Disconnected;

        bool IsClosed { get; }
        bool IsConnecting { get; }
        bool IsConnected { get; }
        CurrentUser CurrentUser { get; }
        bool IsAdmin { get; }
        void Connect(ConnectionContext context);
        void Disconnect();
    }
}
