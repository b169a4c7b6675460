/*
 * Data holder for three strings; ev starts as "H" and keeps it unless set.
 */
namespace LantaNo.Vendors.Polygon
{
    public class HeartbeatPacket
    {
        public string ev { get; set; } = "H";
        public string status { get; set; }
        public string server { get; set; }
    }
}
