// Stand-in for the Lightstreamer .NET client (Lightstreamer.DotNet.Client), not served. Only the
// members the IG vendor (LantaNo's src/Vendors/IG) calls. No push server can be had here: OpenConnection
// and SubscribeItems throw PushConnException saying so; no update is ever delivered.
using System;

namespace Lightstreamer.DotNet.Client
{
    public class PushServerException : Exception
    {
        public PushServerException(string message) : base(message) { }
    }

    public class PushConnException : Exception
    {
        public PushConnException(string message) : base(message) { }
    }

    public interface IConnectionListener
    {
        void OnActivityWarning(bool warningOn);
        void OnClose();
        void OnConnectionEstablished();
        void OnDataError(PushServerException e);
        void OnEnd(int cause);
        void OnFailure(PushServerException e);
        void OnFailure(PushConnException e);
        void OnNewBytes(long bytes);
        void OnSessionStarted(bool isPolling);
    }

    public interface IUpdateInfo
    {
        string GetNewValue(string fieldName);
    }

    public interface IHandyTableListener
    {
        void OnRawUpdatesLost(int itemPos, string itemName, int lostUpdates);
        void OnSnapshotEnd(int itemPos, string itemName);
        void OnUnsubscr(int itemPos, string itemName);
        void OnUnsubscrAll();
        void OnUpdate(int itemPos, string itemName, IUpdateInfo update);
    }

    public class ConnectionInfo
    {
        public string PushServerUrl { get; set; }
        public string Adapter { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
    }

    public class ExtendedTableInfo
    {
        public ExtendedTableInfo(string[] items, string mode, string[] fields, bool snapshot)
        {
            Items = items;
            Mode = mode;
            Fields = fields;
            Snapshot = snapshot;
        }

        public string[] Items { get; }
        public string Mode { get; }
        public string[] Fields { get; }
        public bool Snapshot { get; }
    }

    public class SubscribedTableKey
    {
    }

    public class LSClient
    {
        public void OpenConnection(ConnectionInfo info, IConnectionListener listener)
        {
            throw new PushConnException("Lightstreamer stand-in: no push server at " + info?.PushServerUrl);
        }

        public SubscribedTableKey[] SubscribeItems(ExtendedTableInfo table, IHandyTableListener listener)
        {
            throw new PushConnException("Lightstreamer stand-in: not connected, cannot subscribe");
        }

        public void CloseConnection()
        {
        }
    }
}
