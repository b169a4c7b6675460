/*
 * Performs the REST login that yields the session tokens for streaming. The constructor builds one
 * POST request message, with its headers and a JSON body holding the password and identifier.
 * GetCredentials sends that message, requires a success status, takes the streaming endpoint from
 * the JSON body, and reads the CST and X-SECURITY-TOKEN values from the response headers. Every
 * step catches and logs its own exceptions, so a failure shows up only as values still empty and
 * Done still false. Call the constructor first and then GetCredentials once, because the single
 * request message cannot be sent twice.
 */
using Newtonsoft.Json;
using GarvaNor;
using LantaNo.Vendors.Cannon;
using LantaNo.Vendors.IG;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace LantaNo.Vendors.IG
{
    class IGHttp
    {
        /// <summary>
        /// These properties start empty, so callers can test Length to see whether a value was
        /// filled by a response.
        /// </summary>
        public string _cst { get; set; } = string.Empty;
        public string _uri { get; set; } = string.Empty;
        public string _apiKey { get; set; } = string.Empty;
        public string _userId { get; set; } = string.Empty;
        public string _password { get; set; } = string.Empty;
        public string _refreshToken { get; set; } = string.Empty;
        public string _securityToken { get; set; } = string.Empty;
        public string _lightstreamerEndpoint { get; set; } = string.Empty;



        private const string QUOTE = "\"";
        /// <summary>
        /// One HttpClient per instance, used only by GetCredentials.
        /// </summary>
        HttpClient _client = new HttpClient();
        /// <summary>
        /// Built once in the constructor. HttpClient refuses to send the same message a second
        /// time, so a repeated GetCredentials fails inside its catch and is only logged.
        /// </summary>
        HttpRequestMessage _request=null;

        public string CST
        {
            get { return _cst; }
        }

        public string SecurityToken
        {
            get { return _securityToken; }
        }

        public string RefreshToken
        {
            get { return _refreshToken; }
        }

        /// <summary>
        /// Becomes true only after GetCredentials has run every step without throwing.
        /// </summary>
        private bool _done = false;

        public bool Done
        {
            get { return _done; }
        }

        /// <summary>
        /// If new Uri throws on a malformed address, _request stays null and the exception is only
        /// logged; GetCredentials then fails when sending, and also only logs.
        /// </summary>
        public IGHttp(string AUri, string AApiKey, string AUsername, string APassword)
        {
            try
            {
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Start", "");

                _uri = AUri;
                _apiKey = AApiKey;
                _userId = AUsername;
                _password = APassword;

                _request = new HttpRequestMessage(HttpMethod.Post, new Uri(_uri));

                InitHeader();
                InitContent();
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Finished", "");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }

        void InitHeader()
        {
            try
            {

                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Start", "");

                // The headers are added to this request message only, not to _client's default
                // headers, so they apply just to the login call.
                _request.Headers.Add("VERSION", "2");
                _request.Headers.Add("X-IG-API-KEY", _apiKey);
                _request.Headers.Add("Accept", "application/json; charset=UTF-8");
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Finished", "");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }

        }

        void InitContent()
        {
            try
            {
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Start", "");

                // JsonConvert.ToString quotes and escapes each value, so a password such as a"b is
                // written as "a\"b" and the body stays valid JSON. A null value becomes "". The
                // result has the form { "password": "...", "identifier": "..." }.
                string json1 = "{ ";
                json1 = json1 + @"""password""" + ": " + JsonConvert.ToString(_password ?? string.Empty) + ",";
                json1 = json1 + @"""identifier""" + ": " + JsonConvert.ToString(_userId ?? string.Empty);
                json1 += " }";
                // StringContent with this media type and encoding sends Content-Type:
                // application/json; charset=utf-8.
                _request.Content = new StringContent(json1, Encoding.UTF8, "application/json");
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Finished", "");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }

        void SetSecurityToken(HttpResponseMessage AResponse)
        {
            try
            {
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Start", "");
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Getting Security Token", "");
                // When the header is missing, _securityToken keeps its earlier value, which is
                // empty for a new instance. If the header repeats, only its first value is used.
                if (AResponse.Headers.TryGetValues("X-SECURITY-TOKEN", out var values))
                {
                    _securityToken = values.First();
                    MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Token received", "");
                }
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Finished", "");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }


        void SetCST(HttpResponseMessage AResponse)
        {
            try
            {
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Start", "");
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Getting CST", "");
                // Follows the same rule as SetSecurityToken: a missing header leaves _cst
                // unchanged, and a repeated header gives its first value.
                if (AResponse.Headers.TryGetValues("CST", out var values))
                {
                    _cst = values.First();
                    MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "CST received", "");
                }
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Finished", "");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }

        public async Task GetCredentials()
        {
            try
            {
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Start", "");

                HttpResponseMessage response = await _client.SendAsync(_request);
                // A non-2xx status throws here and jumps to the catch before the endpoint or any
                // token is read, so Done stays false.
                response.EnsureSuccessStatusCode();
                string content = await response.Content.ReadAsStringAsync();
                // The streaming endpoint comes from the JSON body, while the two tokens come from
                // response headers read below.
                Vendors.Cannon.LoginResponse loginResponse = JsonConvert.DeserializeObject<Vendors.Cannon.LoginResponse>(content);
                _lightstreamerEndpoint = loginResponse.lightstreamerEndpoint;
                SetSecurityToken(response);
                SetCST(response);
                // SetSecurityToken and SetCST swallow their own exceptions, so Done being true
                // does not guarantee that both tokens are non-empty; callers check the strings
                // themselves.
                _done = true;

                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), "Finished", "");
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex, "");
            }
        }
    }
}
