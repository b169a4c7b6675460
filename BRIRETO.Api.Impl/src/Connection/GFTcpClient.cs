/*
 * Adapts TcpClient to the ITcpClient abstraction so BeginServerStream can connect through it.
 */
using BRIRETO.Net;
using System;
using System.Net.Sockets;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Connection
{
    internal class GFTcpClient : ITcpClient
    {
        private readonly TcpClient _tcpClient = new TcpClient();

        /// <summary>
        /// Each read wraps the same underlying socket in a new GFSocket.
        /// </summary>
        public ISocket Client => new GFSocket(_tcpClient.Client);

        public void BeginConnect(string host, int port, AsyncCallback requestCallback, object context)
        {
            _tcpClient.BeginConnect(host, port, requestCallback, context);
        }

        public void EndConnect(IAsyncResult asyncResult)
        {
            _tcpClient.EndConnect(asyncResult);
        }
    }
}
