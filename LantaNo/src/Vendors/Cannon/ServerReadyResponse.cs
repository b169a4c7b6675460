/*
 * A server-ready message with its ID, text and continuation flag.
 */
namespace LantaNo.Vendors.Cannon
{
    public class ServerReadyResponse
    {
        public long MID { get; set; }
        public string MESSAGE { get; set; }
        public bool TO_BE_CONTINUED { get; set; }
    }
}
