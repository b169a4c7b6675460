/*
 * Data holder for an ip string, an int port and a name.
 */
namespace LantaNo.Vendors.Polygon
{
    public class ServerParams
    {
        public string ip { get; set; }
        public int port { get; set; }
        public string name { get; set; }
    }
}
