/*
 * Read-only record of one logged-in session: application name, login time, host and app ID. The
 * constructor throws ArgumentNullException if any of the three strings is null. LoginTime is a
 * DateTime, so it has no null check. AppID is the value that ISessionsApi.DisconnectSession takes.
 */
using System;

namespace BRIRETO.Api.Connection.Sessions
{
    public sealed class LoggedInUserSession
    {
        public LoggedInUserSession(string applicationName, DateTime loginTime, string host, string appID)
        {
            ApplicationName = applicationName ?? throw new ArgumentNullException(nameof(applicationName));
            LoginTime = loginTime;
            Host = host ?? throw new ArgumentNullException(nameof(host));
            AppID = appID ?? throw new ArgumentNullException(nameof(appID));
        }

        public string ApplicationName { get; }
        public DateTime LoginTime { get; }
        public string Host { get; }
        public string AppID { get; }
    }
}
