/*
 * Adapts a broker's streaming market-data feed to the vendor interface, keeping its connection
 * status in a state object that reports through the shared feed queue. Connect only reads the key
 * and API URL and then marks the state Connected, with no network traffic. Login deserializes the
 * account JSON from the argument list, builds an ADMIN/LOGIN request whose credential is a query
 * string made from the first account, and opens a web socket to the streamer host. Subscribe and
 * Unsubscribe maintain a list of symbol names, and ProcessIndex copies one dynamic JSON quote into
 * a data packet.
 */
using Newtonsoft.Json;
using GarvaNor;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Web;
using System.Timers;
using SuperSocket.ClientEngine;
using WebSocket4Net;

namespace LantaNo.Vendors.TDAmeritrade
{
    public partial class SSTDAmeritradeClass : LantaNo.Vendors.IVendorInterface, IDisposable
    {
        public string Name { get; private set; } = "SSTDAmeritradeClass";
        public SSEnums.Vendors Vendor { get; private set; } = SSEnums.Vendors.Ameritrade;

        private bool _disposed = false;
        private string _apiKey = string.Empty;
        /// <summary>
        /// Default base URL, passed as the fallback when Connect reads ApiUrl from the ini file.
        /// </summary>
        private string _apiUrl = "https://api.tdameritrade.com/v1";

        /// <summary>
        /// Holds trimmed, non-empty, distinct symbols, because AddSymbol is the only method that
        /// adds to it.
        /// </summary>
        private List<string> _symbols = new List<string>();

        private SSQueue _queueFeed = null;

        private HttpClient _client = new HttpClient();

        /// <summary>
        /// Stays null until Login creates it; Login does nothing further while it is set, and
        /// Dispose closes it and clears it.
        /// </summary>
        SSWebSocket _webSocket = null;
        private SSQueue _queueSoftware = null;

        private SSAuthorizationCode _authCode = new SSAuthorizationCode();
        /// <summary>
        /// Starts as an empty object and is replaced by SetCredentials on each Login.
        /// </summary>
        private SSUserPrinciplesClass.RootObject _userPrinciples = new SSUserPrinciplesClass.RootObject();

        private SSStateClass _state = null;

        private SSLoginClass _loginClass = new SSLoginClass();

        public SSTDAmeritradeClass()
        {
            // Both queues come from MainForm's static members, so they must exist before this
            // class is constructed; the feed queue is shared with the state object and LogIt.
            _queueFeed = MainForm.QueueFeed;
            _queueSoftware = MainForm.QueueSoftware;

            _state = new SSStateClass(SSEnums.Vendors.Ameritrade, _queueFeed);

            try
            {
                _state.Set(SSEnums.ConnectionState.NotReady);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), ex);
            }

            // A separate try block lets the move to Ready still run even if setting NotReady
            // threw.
            try
            {
                _state.Set(SSEnums.ConnectionState.Ready);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), ex);
            }
        }

        public void Free()
        {
            Dispose();
        }

        // Disposable Pattern

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls, or a later finalizer run, do nothing.
            if (!_disposed)
            {
                // Managed members are released only on the explicit Dispose path; the finalizer
                // passes false and touches none of them.
                if (disposing)
                {
                    _webSocket?.Close();
                    _webSocket = null;
                    _client?.Dispose();
                }

                _disposed = true;
            }
        }

        ~SSTDAmeritradeClass()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region IVendorInterface

        public void Connect(string[] AList)
        {
            // A second call while Connecting or Connected returns without rereading settings, and
            // it also moves a Connecting state to Connected.
            if ((_state.State == SSEnums.ConnectionState.Connecting) || (_state.State == SSEnums.ConnectionState.Connected))
            {
                _state.Set(SSEnums.ConnectionState.Connected);
                return;
            }

            _state.Set(SSEnums.ConnectionState.Connecting);

            // If reading either setting throws, the exception is logged and the state stays
            // Connecting.
            try
            {
                _apiKey = SSLibrary.GetValue("apiKey", AList).Trim();
                _apiUrl = new SSIniFile(SSLibrary.GetFilename("IniFiles", "TDAmeritrade.ini")).ReadString("ApiUrl", _apiUrl);

                // Simulating Connect
                _state.Set(SSEnums.ConnectionState.Connected);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), ex);
            }
        }

        public void Disconnect()
        {
            // Only Connecting or Connected can move to Disconnecting; nothing here goes on to
            // Disconnected.
            if ((_state.State != SSEnums.ConnectionState.Connecting) && (_state.State != SSEnums.ConnectionState.Connected))
                return;

            _state.Set(SSEnums.ConnectionState.Disconnecting);
        }

        public string Status()
        {
            // Every state other than Connected, Connecting included, is reported as
            // "Disconnected".
            return (_state.State == SSEnums.ConnectionState.Connected) ? "Connected" : "Disconnected";
        }

        public void Subscribe(string ASymbol)
        {
            AddSymbol(ASymbol);
        }

        public void Unsubscribe(string ASymbol)
        {
            // Trimming matches how AddSymbol stored the name, so " ABC " removes "ABC".
            string symbol = ASymbol.Trim();

            int index = _symbols.IndexOf(symbol);
            if (index < 0)
                return;

            _symbols.Remove(symbol);
        }

        public void LogIt(string ASender, string AMessage)
        {
            SSMessageClass msg = new SSMessageClass();
            msg.Feed = SSEnums.Vendors.Ameritrade.ToString();
            msg.Type = SSEnums.DataPacketType.Log.ToString();
            msg.Caller = "LantaNo.SSTDAmeritradeClass.Log." + ASender;
            msg.Message = AMessage;

            // The message goes to the feed queue as JSON and is also written to the application
            // log.
            _queueFeed.Enqueue(msg.ToString(SSEnums.ToStringType.Json));
            MainForm.Log.Info(MethodInfo.GetCurrentMethod(), AMessage, ASender);
        }

        #endregion IVendorInterface

        #region Logon Management

        private void SetCredentials(string[] AList)
        {
            MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Setting the OAuth2 Packet for use in Connecting to the Web Socket");

            // Each value is a JSON text looked up by name in the argument list.
            string authorization_code = SSLibrary.GetValue("authorization_code", AList);
            string user_principles = SSLibrary.GetValue("user_principles", AList);

            _authCode = JsonConvert.DeserializeObject<SSAuthorizationCode>(authorization_code);
            _userPrinciples = JsonConvert.DeserializeObject<SSUserPrinciplesClass.RootObject>(user_principles);
        }

        private string GetParameters()
        {
            StringBuilder sb = new StringBuilder();

            if (_userPrinciples != null)
            {
                // With no accounts the result is an empty string; otherwise only the first account
                // is used.
                if (_userPrinciples.accounts.Count > 0)
                {
                    // Unix Time Calculation

                    DateTime first = _userPrinciples.streamerInfo.tokenTimestamp.ToUniversalTime();
                    // Subtracting ignores the Kind of either value, so this gives milliseconds
                    // since the epoch for the UTC timestamp: one second after midnight, 1 January
                    // 1970 UTC yields 1000, and the cast drops any fraction.
                    DateTime second = new DateTime(1970, 1, 1);
                    TimeSpan ts = first - second;

                    double ms = ts.TotalMilliseconds;
                    long unixTime = (long)ms;

                    // Login Logic - Parameters

                    sb.Append("userid=").Append(_userPrinciples.accounts[0].accountId).Append("&");
                    sb.Append("token=").Append(_userPrinciples.streamerInfo.token).Append("&");
                    sb.Append("company=").Append(_userPrinciples.accounts[0].company).Append("&");
                    sb.Append("segment=").Append(_userPrinciples.accounts[0].segment).Append("&");
                    sb.Append("cddomain=").Append(_userPrinciples.accounts[0].accountCdDomainId).Append("&");
                    sb.Append("usergroup=").Append(_userPrinciples.streamerInfo.userGroup).Append("&");
                    sb.Append("accesslevel=").Append(_userPrinciples.streamerInfo.accessLevel).Append("&");
                    sb.Append("authorized=Y").Append("&");
                    sb.Append("timestamp=").Append(unixTime.ToString()).Append("&");
                    sb.Append("appid=").Append(_userPrinciples.streamerInfo.appId).Append("&");
                    // The last pair has no trailing '&', so the string reads
                    // "userid=…&token=…&…&acl=…".
                    sb.Append("acl=").Append(_userPrinciples.streamerInfo.acl);
                }
            }

            // Only the length is logged, which keeps the token out of the log.
            MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "CREDENTIALS: " + sb.Length.ToString() + " characters prepared.");

            return sb.ToString();
        }

        private string GetLoginRequest()
        {
            string parameters = GetParameters();

            SSRequestClass request = new SSRequestClass();

            SSRequestClass LoginRequest = new SSRequestClass();

            // With no accounts the first request keeps whatever values SSRequestClass set for it.
            if (_userPrinciples.accounts.Count > 0)
            {
                LoginRequest.requests[0].service = "ADMIN";
                LoginRequest.requests[0].command = "LOGIN";
                LoginRequest.requests[0].requestid = 0;
                LoginRequest.requests[0].account = _userPrinciples.accounts[0].accountId;
                LoginRequest.requests[0].source = _userPrinciples.streamerInfo.appId;
                LoginRequest.requests[0].parameters.credential = parameters;
                LoginRequest.requests[0].parameters.token = _userPrinciples.streamerInfo.token;
                LoginRequest.requests[0].parameters.version = "1.0";
            }

            // Only the requests collection is serialized; Login wraps it in {"requests": …}.
            return JsonConvert.SerializeObject(LoginRequest.requests);
        }

        public void Login(string[] AList)
        {
            // The state reads Connected before any credentials are parsed or any socket exists.
            _state.Set(SSEnums.ConnectionState.Connected);
            SetCredentials(AList);

            // SetCredentials has already replaced the stored principles, but an open socket means
            // no new login request is sent.
            if (_webSocket != null)
            {
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "_webSocket != null - doing nothing.");
                return;
            }

            string request = "{\"requests\":" + GetLoginRequest() + "}";

            MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Login request prepared.");
            MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Connecting to Streamer");

            string uri = "wss://" + _userPrinciples.streamerInfo.streamerSocketUrl + "/ws";

            _webSocket = new SSWebSocket();
            _webSocket.Connect(uri, request);
        }

        public void Save(string[] AList) { }

        #endregion Logon Management

        #region Timer Updates

        public void TimerUpdate()
        {
        }

        #endregion Timer Updates

        private void AddSymbol(string ASymbol)
        {
            string symbol = ASymbol.Trim();

            int index = _symbols.IndexOf(symbol);

            // Blank symbols are dropped, and a symbol already in the list is not added twice.
            if (symbol.Length == 0)
            {
            }
            else if (index < 0)
            {
                _symbols.Add(symbol);
            }
        }

        private DateTime LocalTime(long AUnixEpoch)
        {
            // The epoch is marked UTC so ToLocalTime converts it: 86400000 ms gives 2 January 1970
            // 00:00 UTC, then shifts to local time.
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            return epoch.AddMilliseconds(AUnixEpoch).ToLocalTime();
        }

        private void ProcessIndex(dynamic AJson, ref SSDataClass APacket)
        {
            try
            {
                // These dynamic reads bind at run time; a missing or mismatched member throws, and
                // fields assigned before that point keep their new values.
                APacket.Symbol = AJson.symbol;
                APacket.Description = AJson.description;
                APacket.Low = AJson.lowPrice;
                APacket.Last = AJson.lastPrice;
                APacket.Open = AJson.openPrice;
                APacket.High = AJson.highPrice;
                APacket.Close = AJson.closePrice;
                APacket.Volume = AJson.totalVolume;
                APacket.Delayed = AJson.delayed;
                APacket.Update(SSEnums.PriceFields.Change, AJson.netChange);

                long tradeTime = AJson.tradeTimeInLong;
                DateTime updateTime = LocalTime(tradeTime);
                APacket.UpdateTime = updateTime;
                // Integer division turns milliseconds into whole seconds: 1600000000123 becomes
                // 1600000000.
                APacket.Epoch = tradeTime / 1000L;
            }
            catch (Exception ex)
            {
                // The error is traced and not rethrown, so the caller keeps a partly filled
                // packet.
                System.Diagnostics.Trace.TraceError("ProcessIndex failed for " + APacket.Symbol + ": " + ex.Message);
            }
        }
    }
}
