/*
 * Wraps a TCP client using the Begin and End async pattern. EndConnect takes the IAsyncResult
 * passed to the callback, and Client exposes the socket.
 */
using BRIRETO.Net;
using System;

namespace BRIRETO.Api.Impl.Connection
{
    internal interface ITcpClient
    {
        ISocket Client { get; }
        void BeginConnect(string host, int port, AsyncCallback requestCallback, object context);
        void EndConnect(IAsyncResult asyncResult);
    }
}
