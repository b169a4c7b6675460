/*
 * Data holder for a username, an array of host strings and an array of nullable ints.
 */
namespace LantaNo.Vendors.Polygon
{
    public class LoginProperties
    {
        public string Username { get; set; }
        public string[] hosts { get; set; }
        public int?[] ports { get; set; }
    }
}
