/*
 * Holds the host, port and protocol version for a connection, with defaults, plus logon fields
 * that stay null until the caller assigns them.
 */
namespace LantaNo.Vendors.Cannon
{
    public class CannonCredentials
    {
        public string host { get; set; } = "wss.certigo.com";
        public int port { get; set; } = 443;
        public double version { get; set; } = 2.12;

        //Logon fields
        public string operatorID { get; set; }
        public string operatorPassword { get; set; }
        public string account { get; set; }
        public string password { get; set; }
        public string uniqueID { get; set; }
        public string username { get; set; }

        public CannonCredentials() { }
    }
}
