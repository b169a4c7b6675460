using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Utils;

namespace BRIRETO.Clients.WinForms.Classes
{
    /// <seealso cref="ILoginCompleteEvent" />
    public class LoginCompleteEvent : ILoginCompleteEvent
    {
        /// <summary>
        /// The get client
        /// </summary>
        private readonly IGetClient _getClient;

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginCompleteEvent"/> class.
        /// When you deal only with one client you can use this constructor
        /// </summary>
        public LoginCompleteEvent(IGetClient getClient) => _getClient = getClient;

        /// <summary>
        /// Occurs when [login completed].
        /// </summary>
        public event GFApiEventHandler<LoginCompleteEventArgs> LoginCompleted
        {
            add => Client.Connection.Aggregate.LoginCompleted += value;

            remove => Client.Connection.Aggregate.LoginCompleted -= value;
        }

        private BRIRETO.Api.ITalriTia Client => _getClient.Get();
    }
}
