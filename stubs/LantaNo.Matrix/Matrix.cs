// Stand-in for the Matrix market-data client library, not served. Only the members the MatrixEx
// vendor (LantaNo's src/Vendors/MatrixEx) calls. No Matrix server can be had here: ClientSession.Connect
// reports the connect as failed through the client's Disconnect event; no update is ever delivered.
using System;
using System.Threading;

namespace Matrix
{
    public enum SecurityType { None, Ssl }

    public class ClientError
    {
        public string Message { get; set; }
    }

    public delegate void ClientErrorHandler(Client sender, ClientError error);
    public delegate void ClientUpdateHandler(Client sender, ClientUpdate update);

    // One update: the subscription it belongs to and its fields.
    public class ClientUpdate
    {
        public string Subscription { get; set; }
        public Blob Update { get; set; }
    }

    public class Blob
    {
        public int FieldCount { get { return 0; } }
        public string GetFieldDescription(int index) { throw new ArgumentOutOfRangeException(nameof(index)); }
        public double GetDouble(int index) { throw new ArgumentOutOfRangeException(nameof(index)); }
        public int GetInt(int index) { throw new ArgumentOutOfRangeException(nameof(index)); }
        public string GetString(int index) { throw new ArgumentOutOfRangeException(nameof(index)); }
    }

    public class Client
    {
        public delegate void ClientEventHandler(Client sender);
        public delegate void ClientDisconnectHandler(Client sender, ClientDisconnectReason reason);

        public enum ClientDisconnectReason { Requested, ConnectFailed, ConnectionLost }

        public class ClientSession
        {
            internal Client Owner { get; set; }
            public bool AutoReconnect { get; set; }

            public void Connect(string url, string username, string password, SecurityType security)
            {
                Owner?.Disconnect?.Invoke(Owner, ClientDisconnectReason.ConnectFailed);
            }

            public void Disconnect()
            {
                Owner?.Disconnect?.Invoke(Owner, ClientDisconnectReason.Requested);
            }
        }

        public Client(SynchronizationContext context)
        {
        }

        public event ClientErrorHandler Error;
        public event ClientUpdateHandler Update;
        public event ClientEventHandler Connect;
        public event ClientEventHandler Reconnect;
        public event ClientDisconnectHandler Disconnect;

        public void SetClientSession(ClientSession session)
        {
            session.Owner = this;
        }

        public void Subscribe(int type, string symbol, bool snapshot)
        {
            throw new InvalidOperationException("Matrix stand-in: not connected, cannot subscribe to " + symbol);
        }
    }
}
