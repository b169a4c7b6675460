/*
 * Obtains an access token over HTTP. AccessTokenWorker.GetAccessToken builds an
 * AccessTokenRequestClass from a key/value argument list, serializes it with Json.NET and POSTs it
 * to the given URI. A successful reply is deserialized into AccessTokenResponseClass, and its
 * accessToken is copied into the AccessToken property. Failures are logged rather than thrown, so
 * callers learn the outcome only by checking AccessToken or AccessResponse after awaiting the
 * call.
 */
namespace LantaNo.Vendors.Tradovate.AccessToken
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using GarvaNor;
    using System;
    using System.Data.Common;
    using System.Net.Http;
    using System.Reflection;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// Property names are lowercase so Json.NET's default serialization writes exactly these field
    /// names into the request body; renaming a property changes the wire format.
    /// </summary>
    public class AccessTokenRequestClass
    {
        public string name { get; set; }
        public string password { get; set; }
        public string appId { get; set; }
        public string appVersion { get; set; }
        public string sec { get; set; }
        public int cid { get; set; }
    }

    /// <summary>
    /// Filled from a success response; AccessTokenWorker reads back only accessToken, and the rest
    /// is exposed through AccessResponse.
    /// </summary>
    public class AccessTokenResponseClass
    {
        public string accessToken { get; set; }
        public string mdAccessToken { get; set; }
        public string expirationTime { get; set; }
        public string userStatus { get; set; }
        public string userId { get; set; }
        public string name { get; set; }
        public string hasLive { get; set; }
        public string outdatedTaC { get; set; }
        public string hasFunded { get; set; }
        public string hasMarketData { get; set; }
        public string outdatedLiquidationPolicy { get; set; }
    }
    public class AccessTokenWorker
    {
        public string Name { get; private set; } = "Tradovate.AuthWorker";
        public string AccessToken { get; private set; } = string.Empty;

        /// <summary>
        /// Stays null until a request succeeds; a failed or throwing request leaves both the
        /// previous response and the previous token untouched.
        /// </summary>
        public AccessTokenResponseClass AccessResponse { get; private set; } = null;
        public AccessTokenWorker()
        {
            try
            {

            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
        }

        private AccessTokenRequestClass GetAccessTokenRequestJson(string[] AList)
        {
            AccessTokenRequestClass Output = new AccessTokenRequestClass();
            try
            {
                // Each value is looked up by key in AList; note that the argument key "username"
                // feeds the serialized field name, so the two spellings differ.
                string CidStr = SSLibrary.GetValue("cid", AList);
                Output.cid = SSLibrary.StrToInt(CidStr, 247);

                Output.name = SSLibrary.GetValue("username", AList);
                Output.password = SSLibrary.GetValue("password", AList);

                Output.appId = SSLibrary.GetValue("appId", AList);
                Output.appVersion = SSLibrary.GetValue("appVersion", AList);

                Output.sec = SSLibrary.GetValue("sec", AList);
            }
            catch (Exception exception)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), exception, "");
            }
            return Output;
        }

        public async Task GetAccessToken(string AUri, string[] AList)
        {
            try
            {
                // A new HttpClient is created and disposed on each call, so no connection or
                // header state carries over between token requests.
                using (HttpClient client = new HttpClient())
                {
                    AccessTokenRequestClass json = GetAccessTokenRequestJson(AList);
                    string jsonStr = JsonConvert.SerializeObject(json);

                    using (HttpContent content = new StringContent(jsonStr, Encoding.UTF8, "application/json"))
                    using (HttpResponseMessage response = await client.PostAsync(AUri, content))
                    {
                        string ResponseContent = await response.Content.ReadAsStringAsync();

                        MainForm.Log.Info(MethodBase.GetCurrentMethod(), string.Format("response.StatusCode: {0}", response.StatusCode), "");
                        MainForm.Log.Info(MethodBase.GetCurrentMethod(), string.Format("response.IsSuccessStatusCode: {0}", response.IsSuccessStatusCode), "");

                        // A non-success status only produces the two log lines above; the body in
                        // ResponseContent is read but not parsed in that case.
                        if (response.IsSuccessStatusCode)
                        {
                            AccessResponse = JsonConvert.DeserializeObject<AccessTokenResponseClass>(ResponseContent);
                            // DeserializeObject yields null for a literal null body, so the
                            // null-conditional falls back to an empty token instead of throwing.
                            AccessToken = AccessResponse?.accessToken ?? string.Empty;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
            }
        }
    }
}
