/*
 * Data holder for an email and a username, with Enabled false until set.
 */
namespace LantaNo.Vendors.Polygon
{
    public class PostProperties
    {
        public bool Enabled { get; set; } = false;
        public string Email { get; set; }
        public string Username { get; set; }
    }
}
