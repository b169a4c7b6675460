namespace BRIRETO.Api.Impl.Users.Sessions
{
    internal interface IDisconnectClient
    {
        void Disconnect(string appID);
    }
}
