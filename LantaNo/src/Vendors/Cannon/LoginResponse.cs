namespace LantaNo.Vendors.Cannon
{
    // Reply of the REST session login (IG/IGHttp.cs): where the streaming server is.
    public class LoginResponse
    {
        public string lightstreamerEndpoint { get; set; }
    }
}
