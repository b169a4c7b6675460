/*
 * Fields shared by replies, with MID_REF alongside the reply's own MID.
 */
namespace LantaNo.Vendors.Cannon
{
    public class ResponseBase
    {
        public string MESSAGE { get; set; }
        public long MID { get; set; }
        public long MID_REF { get; set; }
        public bool TO_BE_CONTINUED { get; set; }
    }
}
