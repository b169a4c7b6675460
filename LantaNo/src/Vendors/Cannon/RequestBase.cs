namespace LantaNo.Vendors.Cannon
{
    public class RequestBase
    {
        /// <summary>
        /// The counter is static, so IDs increase across every subclass. It post-increments: the
        /// first request gets 0 and the second gets 1.
        /// </summary>
        public int MID { get; }
        public string MESSAGE { get; }

        static int MessageID { get; set; }

        public RequestBase(string AMessage)
        {
            MID = MessageID++;
            MESSAGE = AMessage;
        }
    }
}
