/*
 * Signs a user into a brokerage account by driving an embedded WebView through an OAuth flow, then
 * queues the resulting credentials. Execute opens the given sign-in page, and each
 * NavigationCompleted event then advances State: it fills in the login fields by script, clicks
 * the authorize buttons, reads the authorization code from the page and posts it to the token
 * endpoint. The token reply is trimmed to its JSON and parsed, and its access token authorises an
 * HTTP request for streamer details. Both results go onto the queue as one login message, and any
 * failed step sets Error.
 */
using Microsoft.Toolkit.Forms.UI.Controls;
using Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT;
using Newtonsoft.Json;
using GarvaNor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace LantaNo.Vendors.TDAmeritrade {
    public class SSOauth2 : Form {
        #region STATIC_VARIABLES

        /// <summary>
        /// Listed in the order the flow normally passes through them. Each step method checks for
        /// the state it expects and does nothing otherwise, so this value also acts as the guard
        /// for every step.
        /// </summary>
        enum StateEnum {
            NotReady,
            Ready,
            Loading,
            Loaded,
            RequestingAuthorization,
            AuthorizationGranted,
            RequestingAccessToken,
            AccessTokenGranted,
            RequestingUserPrinciples,
            UserPrinciplesGranted,
            Error,            
        }

        private string _url = string.Empty;
        /// <summary>
        /// Authorization code read from the page's 'code' element; an empty value means no code was
        /// obtained and sends the flow to Error.
        /// </summary>
        private string _code = string.Empty;
        private string _username = string.Empty;
        private string _password = string.Empty;
        /// <summary>
        /// Sent URL-escaped as client_id in the token request body.
        /// </summary>
        private string _clientId = "YOUR_CONSUMER_KEY@AMER.OAUTHAP";
        private string _grantType = string.Empty;
        private string _consumerKey = "YOUR_CONSUMER_KEY@AMER.OAUTHAP";
        /// <summary>
        /// Whole outer HTML of the token reply page, which CleanHTMLContent cuts down in place to
        /// the JSON object it contains before parsing.
        /// </summary>
        private string _htmlContent = string.Empty;

        #endregion

        #region PUBLIC_VARIABLES
        #endregion

        #region PRIVATE_VARIABLES

        /// <summary>
        /// Receives the login message built by SendToVendor; when null, the flow still runs but
        /// nothing is queued.
        /// </summary>
        private SSQueue _queueSoftware = null;
        /// <summary>
        /// Filled from the user principals reply; both of its streamer URLs must be non-empty for
        /// the flow to reach UserPrinciplesGranted.
        /// </summary>
        private SSUserPrinciplesClass.RootObject _userPrinciples = null;
        /// <summary>
        /// Parsed token reply; RequestUserPrinciples reads its access_token, so it must be set
        /// before that request runs.
        /// </summary>
        private SSAuthorizationCode _authorizationCode = null;

        #endregion

        #region PUBLIC_CLASSES
        #endregion

        #region PRIVATE_CLASSES
        #endregion

        #region STATIC_CONSTRUCTION_DESTRUCTION
        #endregion

        #region STATIC_OBJECT_OVERRIDES
        #endregion

        #region PUBLIC_CONSTRUCTION_DESTRUCTION
        private StateEnum _state = StateEnum.NotReady;
        /// <summary>
        /// Every transition goes through this setter, which logs the old and new value, so the log
        /// traces the full path of the flow.
        /// </summary>
        private StateEnum State {
            get {
                return _state; 
            }
            set {
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "State changing from " + _state.ToString() + " to " + value.ToString(), "");
                _state = value;
            }
        }
        /// <summary>
        /// Wires no WebView events and leaves State at NotReady, so navigations made from an
        /// instance built this way do not drive the sign-in flow.
        /// </summary>
        public SSOauth2() {           
            InitializeComponent();
        }

        /// <summary>
        /// Stores the credentials and queue, subscribes to the WebView events and marks the form
        /// Ready; InitializeComponent must run first because it creates webView.
        /// </summary>
        public SSOauth2( string AUsername, string APassword, SSQueue AQueueSoftware) {
            InitializeComponent();
            _username = AUsername;
            _password = APassword;
            _queueSoftware = AQueueSoftware;
            this.webView.ContentLoading += WebView_ContentLoading;
            this.webView.DOMContentLoaded += WebView_DOMContentLoaded;
            this.webView.NavigationCompleted += WebView_NavigationCompleted;
            this.webView.NavigationStarting += WebView_NavigationStarting;
            State = StateEnum.Ready;
        }

        private void WebView_NavigationStarting(object sender, WebViewControlNavigationStartingEventArgs e) {
            string url = e.Uri.ToString();
        }

        private void WebView_DOMContentLoaded(object sender, WebViewControlDOMContentLoadedEventArgs e) {
            
        }

        private void WebView_ContentLoading(object sender, WebViewControlContentLoadingEventArgs e) {
            
        }

        /// <summary>
        /// Reads the current page markup by evaluating script in the WebView; on failure the
        /// previous content is kept and a log entry records the exception.
        /// </summary>
        private void SetHTMLContent() {
            try {
                _htmlContent = this.webView.InvokeScript("eval", new[] {
                    "document.documentElement.outerHTML; "
                });
            } catch(Exception e) {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
        }

        private void SetClientId() {
            try {
                _clientId = _consumerKey;
            } catch {}
        }

        private void SetUrl() {
            try {
                _url = this.webView.InvokeScript("eval", new[] {
                    "document.URL; "
                });
            } catch { }
        }

        private void SetGrantType() {
            try {
                _grantType = this.webView.InvokeScript("eval", new[] {
                    "document.getElementById('grant_type').value; "
                });
            } catch { }
        }

        /// <summary>
        /// Moves to AuthorizationGranted when a code is read, or to Error when the script throws or
        /// returns an empty string. The length check also covers the throwing case, because _code
        /// then keeps its earlier value, which starts empty.
        /// </summary>
        private void ProcessAuthorizationResponse() {
            try {
                _code = this.webView.InvokeScript("eval", new[] {
                    "document.getElementById('code').value; "
                });                                
            }
            catch(Exception e) {
                State = StateEnum.Error;
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }

            if(_code.Length == 0) {
                if(State != StateEnum.Error)
                    State = StateEnum.Error;
            } else {
                State = StateEnum.AuthorizationGranted;
            }
        }

        /// <summary>
        /// Keeps the text from the first '{' through the first '}' inclusive. For
        /// &lt;pre&gt;{"a":1}&lt;/pre&gt; the braces sit at 5 and 11, so Substring(5, 7) gives
        /// {"a":1}. The content is left unchanged if either brace is missing, if the '{' is at
        /// index 0, or if the '}' comes first.
        /// </summary>
        private void CleanHTMLContent() {
            int startIndex = _htmlContent.IndexOf('{');
            int stopIndex = _htmlContent.IndexOf('}');
            if(startIndex > 0 && stopIndex > 0) {
                if(stopIndex > startIndex) {
                    _htmlContent = _htmlContent.Substring(startIndex, (stopIndex - startIndex) + 1);
                }
            }
        }

        /// <summary>
        /// Pulls the token reply page, trims it to JSON and parses it into _authorizationCode. An
        /// empty page sets Error, which the state check below turns into an early return. State
        /// becomes AccessTokenGranted before parsing, and a parse exception then overwrites it with
        /// Error.
        /// </summary>
        private void ProcessAccessTokenResponse() {
            SetHTMLContent();
            CleanHTMLContent();

            if(_htmlContent.Length == 0) {
                State = StateEnum.Error;
                MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "_htmlContent Length is Zero", "");
            }

            if(State != StateEnum.RequestingAccessToken)
                return;

            try {
                State = StateEnum.AccessTokenGranted;
                _authorizationCode = JsonConvert.DeserializeObject<SSAuthorizationCode>(_htmlContent);
            }
            catch(Exception e) {
                State = StateEnum.Error;
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// Starts the flow by setting Loading and navigating to the given address; the first
        /// NavigationCompleted event then fills in the login form. If Navigate throws, the state
        /// becomes Error.
        /// </summary>
        public void Execute(string AUrl) {
            try {
                State = StateEnum.Loading;
                this.webView.Navigate(AUrl);
            } catch(Exception e) {
                State = StateEnum.Error;
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// Builds the form-encoded body for the token request, with grant_type=authorization_code,
        /// an empty refresh_token and access_type=offline.
        /// </summary>
        private string GetAccessCodePostBody() {
            bool kludge = true;
            StringBuilder body = new StringBuilder();
            string redirectUri = "https://www.callback.example/dti/callback/index.pl";
            string client_id = Uri.EscapeDataString(_clientId);
            string redirect_uri = Uri.EscapeDataString(redirectUri);
            string code = Uri.EscapeDataString(_code);

            // Each value goes through Uri.EscapeDataString, so a code such as a/b+c is sent as
            // a%2Fb%2Bc and cannot split the form fields.
            if(kludge) {
                body.Append("grant_type=authorization_code");
                body.Append("&refresh_token=");
                body.Append("&access_type=offline");
                body.Append("&client_id=").Append(client_id);
                body.Append("&redirect_uri=").Append(redirect_uri);
                body.Append("&code=").Append(code);
            } else {
                body.Append("grant_type=authorization_code");
                body.Append("&refresh_token=");
                body.Append("&access_type=offline");
                body.Append("&client_id=").Append(_clientId);
                body.Append("&redirect_uri=").Append(redirectUri);
                body.Append("&code=").Append(_code);
            }

            return body.ToString();
        }

        /// <summary>
        /// Posts the token request through the WebView itself instead of HttpClient, so the JSON
        /// reply arrives as a page that ProcessAccessTokenResponse reads back. Does nothing unless
        /// an authorization code was obtained.
        /// </summary>
        private void RequestAccessToken() {
            if(State != StateEnum.AuthorizationGranted)
                return;

            Uri url = new Uri("https://api.tdameritrade.com/v1/oauth2/token");
            HttpMethod httpMethod = HttpMethod.Post;
            string body = GetAccessCodePostBody();
            KeyValuePair<string, string>[] headers = new[] {
                new KeyValuePair<string, string>("Content-Type", "application/x-www-form-urlencoded"),
                new KeyValuePair<string, string>("charset", "UTF-8")
            };
            // Set before navigating so that completion of this POST is routed to the token-reply
            // branch of WebView_NavigationCompleted.
            State = StateEnum.RequestingAccessToken;
            try {
                this.webView.Navigate(url, httpMethod, body, headers);
            }
            catch(Exception e) {
                State = StateEnum.Error;
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
        }

        private string GetCredentials() {
            string retVal = "";
            StringBuilder sb = new StringBuilder();
            return retVal;
        }

        /// <summary>
        /// Enqueues one text message made of key=value lines separated by CRLF: type=login, feed
        /// set to the vendor enum's name, then the token and principals objects as JSON. Runs only
        /// in UserPrinciplesGranted and only when a queue was supplied.
        /// </summary>
        private void SendToVendor() {
            if(State != StateEnum.UserPrinciplesGranted)
                return;

            if(_queueSoftware != null) {
                StringBuilder sb = new StringBuilder();
                sb.Append("type=").Append("login").Append("\r\n");
                sb.Append("feed=").Append(SSEnums.Vendors.Ameritrade.ToString()).Append("\r\n");
                sb.Append("authorization_code=").Append(JsonConvert.SerializeObject(_authorizationCode)).Append("\r\n");
                sb.Append("user_principles=").Append(JsonConvert.SerializeObject(_userPrinciples)).Append("\r\n");
                _queueSoftware.Enqueue(sb.ToString());
                sb.Clear();
            }
            
        }

        /// <summary>
        /// Marks RequestingUserPrinciples and starts the HTTP request; it runs only after the token
        /// has been parsed.
        /// </summary>
        private async void GetUserPrinciples() {
            if(State != StateEnum.AccessTokenGranted)
                return;

            State = StateEnum.RequestingUserPrinciples;

            await RequestUserPrinciples();
            SendToVendor();
        }

        /// <summary>
        /// Requests streamer subscription keys and connection info, authenticating with the bearer
        /// access token. The comma in the field list is escaped, giving
        /// fields=streamerSubscriptionKeys%2CstreamerConnectionInfo.
        /// </summary>
        private async Task RequestUserPrinciples() {
            HttpClient client = new HttpClient();
            string fields = Uri.EscapeDataString("streamerSubscriptionKeys,streamerConnectionInfo");
            Uri uri = new Uri("https://api.tdameritrade.com/v1/userprincipals?fields=" + fields);
            // Ten seconds; a timeout surfaces as an exception and ends in Error.
            client.Timeout = new TimeSpan(0, 0, 10);
            client.DefaultRequestHeaders.TryAddWithoutValidation("Authorization", "Bearer " + _authorizationCode.access_token);
            try {
                HttpResponseMessage response = await client.GetAsync(uri);
                string htmlContent = await response.Content.ReadAsStringAsync();
                _userPrinciples = JsonConvert.DeserializeObject<SSUserPrinciplesClass.RootObject>(htmlContent);
                // State advances only when both streamer URLs are non-empty; otherwise it stays at
                // RequestingUserPrinciples with no error. A reply without streamerInfo throws here
                // and is caught as Error.
                if(_userPrinciples.streamerInfo.streamerBinaryUrl.Length > 0 && _userPrinciples.streamerInfo.streamerSocketUrl.Length > 0) {
                    State = StateEnum.UserPrinciplesGranted;
                }
            }
            catch(Exception e) {
                State = StateEnum.Error;
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
            // Reached on success and on failure, because the catch does not rethrow.
            client.Dispose();
        }

        /// <summary>
        /// Sets the su_username field by script. JsonConvert.ToString with a single-quote delimiter
        /// escapes the value into a JavaScript literal, so O'Neil becomes 'O\'Neil' and cannot end
        /// the string early.
        /// </summary>
        private async void FillInUsername() {
            if(State != StateEnum.Loaded)
                return;
            await this.webView.InvokeScriptAsync("eval", new[] { "document.getElementsByName('su_username')[0].value = " + JsonConvert.ToString(_username, '\'') + ";" });        
        }

        /// <summary>
        /// Same as the username step, but for the su_password field, guarded by the same Loaded
        /// state.
        /// </summary>
        private async void FillInPassword() {
            if(State != StateEnum.Loaded)
                return;            
            await this.webView.InvokeScriptAsync("eval", new[] {
                    "document.getElementsByName('su_password')[0].value = " + JsonConvert.ToString(_password, '\'') + ";"
            });
        }
        /// <summary>
        /// Clicks the first element named authorize on the filled login page; the Loaded branch of
        /// the navigation handler handles the navigation that follows.
        /// </summary>
        private async void ClickAcceptAuthorization() {
            if(State != StateEnum.Loaded)
                return;
            MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Start", "");

            string cmd = string.Format("document.getElementsByName('authorize')[0].click();");

            await this.webView.InvokeScriptAsync("eval", new[] {
                cmd
            });

            MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Finished", "");
        }

        /// <summary>
        /// Same click on the following page, guarded instead by RequestingAuthorization, which the
        /// Loaded branch sets just before calling this.
        /// </summary>
        private async void ClickAcceptAccess() {
            if(State != StateEnum.RequestingAuthorization)
                return;

            string cmd = string.Format("document.getElementsByName('authorize')[0].click();");

            await this.webView.InvokeScriptAsync("eval", new[] {
                cmd
            });
        }

        /// <summary>
        /// Advances the flow once per completed navigation. Loading fills in and submits the login
        /// form, Loaded accepts access, RequestingAuthorization reads the code and posts for a
        /// token, and RequestingAccessToken parses the token and requests streamer details. Error
        /// and every other state do nothing.
        /// </summary>
        private void WebView_NavigationCompleted(object sender, WebViewControlNavigationCompletedEventArgs e) {
            switch(State) {
                case StateEnum.Error:
                    break;
                case StateEnum.Loading:
                    // Must be set before the fill and click calls, which return at once unless the
                    // state is Loaded.
                    State = StateEnum.Loaded;
                    FillInUsername();
                    FillInPassword();
                    Thread.Sleep(100);
                    ClickAcceptAuthorization();
                    break;
                case StateEnum.Loaded:
                    State = StateEnum.RequestingAuthorization;
                    Thread.Sleep(100);
                    ClickAcceptAccess();
                    break;
                case StateEnum.RequestingAuthorization:                    
                    ProcessAuthorizationResponse();
                    RequestAccessToken();
                    break;
                case StateEnum.RequestingAccessToken:
                    // Each call checks the state left by the one before it, so a failure in any
                    // step turns the remaining calls into no-ops.
                    ProcessAccessTokenResponse();
                    GetUserPrinciples();
                    break;
            }            
        }
        #endregion

        #region PROTECTED_OVERRIDE_FUNCTIONS        
        #endregion

        #region PUBLIC_OVERRIDE_FUNCTIONS
        #endregion

        #region PUBLIC_FUNCTIONS
        #endregion

        #region PROTECTED_FUNCTIONS
        /// <summary>
        /// Releases the components container when disposing, then lets the base form dispose its
        /// controls, webView included.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region PRIVATE_FUNCTIONS

        /// <summary>
        /// Builds the form as a single WebView filling the 780x613 client area; it has to run
        /// before the constructor attaches event handlers, because webView is null until this
        /// point.
        /// </summary>
        private void InitializeComponent() {
            this.webView = new Microsoft.Toolkit.Forms.UI.Controls.WebView();
            ((System.ComponentModel.ISupportInitialize)(this.webView)).BeginInit();
            this.SuspendLayout();
            // 
            // webView
            // 
            this.webView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webView.Location = new System.Drawing.Point(0, 0);
            this.webView.MinimumSize = new System.Drawing.Size(20, 20);
            this.webView.Name = "webView";
            this.webView.Size = new System.Drawing.Size(780, 613);
            this.webView.TabIndex = 0;
            // 
            // SSOauth2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(780, 613);
            this.Controls.Add(this.webView);
            this.Name = "SSOauth2";
            this.Text = "SSOauth2";
            ((System.ComponentModel.ISupportInitialize)(this.webView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region STATIC_FUNCTIONS
        #endregion

        #region PRIVATE_VARIABLES
        /// <summary>
        /// Created in InitializeComponent and used for every page load, script call and the token
        /// POST.
        /// </summary>
        private Microsoft.Toolkit.Forms.UI.Controls.WebView webView;
        private IContainer components = null;

        #endregion
    }
}
