/*
 * Gathers connection settings through chained With calls, each of which overwrites one field and
 * returns the same builder, then creates a ConnectionContext in Build. Nothing is checked while
 * setting values; all validation happens in the ConnectionContext constructor when Build runs.
 */
namespace BRIRETO.Api.Connection
{
    public sealed class ConnectionContextBuilder
    {
        private string _host;

        private int _port;

        private string _userName;

        private string _password;

        private bool _shouldForceLogin;

        private string _uuid;

        public ConnectionContextBuilder()
        {
        }

        /// <summary>
        /// Copies every setting from an existing context so a caller can change a few values and
        /// build a new one; the source context cannot change, since its properties are get-only.
        /// </summary>
        public ConnectionContextBuilder(ConnectionContext context)
        {
            _host = context.Host;
            _port = context.Port;
            _userName = context.UserName;
            _password = context.Password;
            _uuid = context.UUID;
            _shouldForceLogin = context.ShouldForceLogin;
        }

        /// <summary>
        /// Throws ArgumentException if host, user name, password or UUID is still null or empty,
        /// for example after the parameterless constructor followed only by WithHost.
        /// </summary>
        public ConnectionContext Build()
        {
            return new ConnectionContext(_host, _port, _userName, _password, _uuid, _shouldForceLogin);
        }

        public ConnectionContextBuilder WithHost(string host)
        {
            _host = host;
            return this;
        }

        public ConnectionContextBuilder WithPort(int port)
        {
            _port = port;
            return this;
        }

        public ConnectionContextBuilder WithUserName(string userName)
        {
            _userName = userName;
            return this;
        }

        public ConnectionContextBuilder WithPassword(string password)
        {
            _password = password;
            return this;
        }

        public ConnectionContextBuilder WithUUID(string uuid)
        {
            _uuid = uuid;
            return this;
        }

        public ConnectionContextBuilder WithForceLogin()
        {
            return WithForceLogin(true);
        }

        public ConnectionContextBuilder WithForceLogin(bool shouldForceLogin)
        {
            _shouldForceLogin = shouldForceLogin;
            return this;
        }
    }
}
