/*
 * Describes a server by host and port. The port must be positive and is checked before the host; a
 * null host throws, but an empty host is accepted.
 */
using System;


namespace BRIRETO.Api.Connection
{
    public sealed class ServerInfo
    {
        public ServerInfo(string host, int port)
        {
            if (port <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(port));
            }

            Host = host ?? throw new ArgumentNullException(nameof(host));
            Port = port;
        }

        public string Host { get; }

        public int Port { get; }
    }
}
