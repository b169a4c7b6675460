/*
 * Holds the settings for one connection (host, port, user name, password, UUID and a force-login
 * flag), all fixed at construction and exposed as read-only properties. ConnectionContextBuilder
 * fills one in step by step and can copy an existing one to change a few values.
 */
using System;

namespace BRIRETO.Api.Connection
{
    public sealed class ConnectionContext
    {
        public ConnectionContext(
            string host,
            int port,
            string userName,
            string password,
            string uuid,
            bool shouldForceLogin)
        {
            // Checks run in the order host, user name, password, UUID, so the first null or empty
            // value in that order is the one reported. Port and ShouldForceLogin are stored as
            // given.
            if (string.IsNullOrEmpty(host))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(host));
            }
            if (string.IsNullOrEmpty(userName))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(userName));
            }
            if (string.IsNullOrEmpty(password))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(password));
            }
            if(string.IsNullOrEmpty(uuid))
            {
                throw new ArgumentException("Value cannot be null or empty.", nameof(uuid));
            }

            Host = host;
            Port = port;
            UserName = userName;
            Password = password;
            UUID = uuid;
            ShouldForceLogin = shouldForceLogin;
        }

        public string Host { get; }

        public int Port { get; }

        public string UserName { get; }

        public string Password { get; }

        public string UUID { get; }

        public bool ShouldForceLogin { get; }
    }
}
