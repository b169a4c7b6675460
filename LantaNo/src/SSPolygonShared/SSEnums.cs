/*
 * Declares enums for a separate namespace, covering subscription actions, connection states,
 * disconnect causes and client or listener roles.
 */
namespace SSPolygonShared
{
    public class SSEnums
    {
        public SSEnums()
        {

        }

        /// <summary>
        /// Member names are lower-case, so their ToString text is lower-case as well.
        /// </summary>
        public enum Actions
        {
            undefined,
            subscribe, 
            unsubscribe,            
        }

        /// <summary>
        /// Adds Authorizing and Authorized compared with LantaNo.SSEnums.ConnectionState, and lacks
        /// its NotAuthorized.
        /// </summary>
        public enum ConnectionState
        {           
            Unknown,
            Error,
            NotReady,
            Ready,

            Connecting,
            ConnectionFailed,
            Connected,
            Authorizing,
            Authorized,

            Disconnecting,
            Disconnected,

            Reconnecting,
            UnexpectedDisconnect,
            Reconnected,

            Retrying
        }
        
        public enum DisconnectType
        {
            Undefined,
            Manual,
            Automatic,
            Unexpected
        }
        public enum Vendors
        {
            Undefined,
            T1Client,
            T2Listener
        }
    }   
}
