/*
 * Keeps the feed queue and session id given to its constructor in private fields; Connect takes no
 * arguments and has an empty body.
 */
using GarvaNor;

namespace LantaNo.Vendors.Schwab
{
    internal class SSFeedFutures
    {
        private SSQueue _feedQueue = null;

        private string _sessionId = string.Empty;

        public SSFeedFutures( SSQueue AFeedQueue, string ASessionId )
        {
            _sessionId = ASessionId;
            _feedQueue = AFeedQueue;
        }

        public void Connect()
        {
        }
    }
}
