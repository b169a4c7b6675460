using BRIRETO.ProtoSharp.Tags;
using System;

namespace BRIRETO.Api.Msgs.Connection
{
    /// <summary>Describes an active login session of a specific user.</summary>
    public class LoggedInUserSessionMsg
    {
        /// <summary>Name of application that a session is active for.</summary>
        [Tag(1)]
        public string ApplicationName;
        
        /// <summary>Login time.</summary>
        [Tag(2)]
        public DateTime LoginTime;
        
        /// <summary>Machine name that made a login request.</summary>
        [Tag(3)]
        public string Host;

        /// <summary>ID of application, passed to InitData on login request.</summary>
        [Tag(4)]
        public string AppID;
    }
}
