/*
 * The base interface covers the connection lifecycle: open, close with a reason, timeout checks,
 * heartbeats, and opened or disconnected events. The generic interface adds typed message writes,
 * an RSA-backed logon and an event for received messages.
 */
using System;
using System.Security.Cryptography;

namespace BRIRETO.Api.Impl.Connection
{
    internal interface IConnection
    {
        bool IsClosed { get; }
        bool IsOpen { get; }
        void Open(string host, int port);
        void Close(string reason);
        void CheckTimeout(bool isConnected);
        void WriteHeartbeat();

        event Action<Exception> Disconnected;
        event Action Opened;
    }

    /// <summary>
    /// The in and out variance lets a connection typed for general requests or specific responses
    /// be used where narrower requests or broader responses are expected.
    /// </summary>
    internal interface
        IConnection<in TRequestMsg, out TResponseMsg> : IConnection
    {
        void Write(TRequestMsg msg);
        void WriteLogon(RSACryptoServiceProvider request, TRequestMsg logonRequest);

        event Action<TResponseMsg> MessageReceived;
    }
}
