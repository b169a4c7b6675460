/*
 * Adapts the vendor's REST and streaming APIs to the application's vendor interface. Connect reads
 * the settings and starts an async login that is not awaited. IGHttp obtains the CST, the security
 * token and the streaming endpoint, then a Lightstreamer connection is opened with those tokens
 * and every known symbol is subscribed again. Subscribe stores epic=symbol pairs in a dictionary
 * shared with IGTableListener and subscribes tick charts while connected. Ticks, log messages and
 * history notices all go onto MainForm.QueueFeed. SSStateClass moves from Ready to Connected on
 * login and back to Ready on Disconnect. RequestHistory downloads prices over REST with the stored
 * tokens and writes them to a pipe-delimited file.
 */
using System;
using System.Collections.Generic;
using GarvaNor;
using Lightstreamer.DotNet.Client;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;
using System.Text;
using LantaNo.Vendors.Cannon;
using System.Web;
using System.Linq;

namespace LantaNo.Vendors.IG
{
    class SSIGClass : IVendorInterface, IDisposable
    {
        public SSEnums.Vendors Vendor { get; private set; } = SSEnums.Vendors.IG;
        /// <summary>
        /// The same queue instance is handed to the table listener and to the state object, so
        /// ticks, state changes, log packets and history notices share one consumer.
        /// </summary>
        SSQueue _queueFeed;
        /// <summary>
        /// Drained on each TimerUpdate by ProcessQueue, which forwards every line through LogIt.
        /// </summary>
        IGQueue _queueLog = new IGQueue("IG");
        private SSStateClass _state = null;

        /// <summary>
        /// One streaming client per instance, reused across Connect and Disconnect; ConnectToIG
        /// fills _connectionInfo just before opening it.
        /// </summary>
        private LSClient _client = new LSClient();
        private IGTableListener _tableListener = null;
        private IGConnectionListener _connectionListener = new IGConnectionListener();
        private ConnectionInfo _connectionInfo = new ConnectionInfo();

        #region Member Variables
        string _url = String.Empty;
        string _cst = String.Empty;
        string _userId = String.Empty;
        string _password = string.Empty;
        string _environment = string.Empty;
        string _apiKey = string.Empty;
        string _securityToken = string.Empty;
        string _refreshToken = string.Empty;
        /// <summary>
        /// This exact instance is passed to the table listener, so additions here are visible to
        /// its symbol lookups.
        /// </summary>
        Dictionary<string, string> _symbols = new Dictionary<string, string>();
        #endregion Member Variables

        #region Construction and Destruction
        /// <summary>
        /// The state ends at Ready because ConnectToIG proceeds only from Ready. The listener is
        /// created before the state object and writes to the same feed queue.
        /// </summary>
        public SSIGClass()
        {
            try
            {

                _queueFeed = MainForm.QueueFeed;
                _tableListener = new IGTableListener(_queueFeed, _symbols);
                _state = new SSStateClass(SSEnums.Vendors.IG, _queueFeed);
                _state.Set(SSEnums.ConnectionState.NotReady, "");
                _state.Set(SSEnums.ConnectionState.Ready, "");

            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }



        public void Free()
        {
            Dispose();

        }

        /// <summary>
        /// The finalizer passes false, so it never touches _client, which may already have been
        /// finalized itself.
        /// </summary>
        ~SSIGClass()
        {
            Dispose(false);
        }

        private bool _disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// _disposed makes repeated calls harmless. Disposal closes the streaming connection but
        /// leaves _state unchanged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                if (!_disposed)
                {
                    if (disposing)
                    {
                        _client.CloseConnection();
                    }

                    _disposed = true;
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }
        #endregion Construction and Destruction

        



        #region PublicMethods

        /// <summary>
        /// Settings are read by key from AList. The environment is trimmed and uppercased, so "live
        /// " becomes "LIVE" and selects the live session endpoint, while any other value selects
        /// demo. The returned task is not awaited, so "Finished" is logged while login is still
        /// running; ConnectToIG logs its own failures.
        /// </summary>
        public void Connect(string[] AList)
        {
            try
            {
                _environment = SSLibrary.GetValue("environment", AList).Trim().ToUpper();
                _apiKey = SSLibrary.GetValue("api_key", AList);
                _userId = SSLibrary.GetValue("user_id", AList);
                _password = SSLibrary.GetValue("password", AList);
                LogIt(System.Reflection.MethodBase.GetCurrentMethod(), "Start");
                Task task = ConnectToIG();
                LogIt(System.Reflection.MethodBase.GetCurrentMethod(), "Finished");

            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }

        }

        /// <summary>
        /// Setting Ready right away lets a later Connect pass ConnectToIG's state check. Symbols
        /// stay in _symbols and are subscribed again on the next connect.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                LogIt(System.Reflection.MethodBase.GetCurrentMethod(), "Disconnecting");
                _client.CloseConnection();
                _state.Set(SSEnums.ConnectionState.Ready, "");
                LogIt(System.Reflection.MethodBase.GetCurrentMethod(), "Disconnected");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }

        public void GetQuotes()
        {
            try
            {
                MainForm.Log.Error(System.Reflection.MethodBase.GetCurrentMethod(), "Not implemented", "");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }


        /// <summary>
        /// Each message goes two ways: as a Log-type packet on the feed queue for the consumer, and
        /// to MainForm.Log.
        /// </summary>
        void LogIt(System.Reflection.MethodBase ASender, string AMessage)
        {
            try
            {
                SSMessageClass msg = new SSMessageClass();
                msg.Feed = SSEnums.Vendors.IG.ToString();
                msg.Type = SSEnums.DataPacketType.Log.ToString();
                msg.Message = AMessage;
                _queueFeed.Enqueue(msg.ToString(SSEnums.ToStringType.Pipe));
                MainForm.Log.Info(ASender, AMessage, "");


            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// The public overload lets code outside this class log with a plain string as the sender.
        /// </summary>
        public void LogIt(string ASender, string AMessage)
        {
            try
            {
                SSMessageClass msg = new SSMessageClass();
                msg.Feed = SSEnums.Vendors.IG.ToString();
                msg.Type = SSEnums.DataPacketType.Log.ToString();
                msg.Message = AMessage;
                _queueFeed.Enqueue(msg.ToString(SSEnums.ToStringType.Pipe));
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), AMessage, "");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }

        public void Login(string[] AList)
        {

        }



        public void Save(string[] AList)
        {

        }

        /// <summary>
        /// Example result: "Connected: 42", the state followed by the listener's count of all
        /// updates received.
        /// </summary>
        public string Status()
        {
            // result Connection state plus number of packets received
            return _state.State.ToString() + ": " + _tableListener.PacketCount.ToString();
        }


        void SubscribeTable(string ASymbol)
        {
        }

        /// <summary>
        /// Subscribes only while Connected. Otherwise it just logs, and the pair waits in _symbols
        /// for ConnectToIG. The text before '=' becomes the item, so "AB.CD=XYZ" subscribes
        /// "CHART:AB.CD:TICK".
        /// </summary>
        void SubscribeTickChart(string ASymbol)
        {
            try
            {
                if (_state.State != SSEnums.ConnectionState.Connected)
                {
                    LogIt(System.Reflection.MethodBase.GetCurrentMethod(), "Not Connected. Cannot subscribe");
                    return;
                }

                string[] symbols = ASymbol.Split('=');

                string[] parts = new string[1];
                parts[0] = "CHART:" + symbols[0] + ":TICK";
                // These must match the names ProcessChartPacket reads, and UTM is required there,
                // because updates without it are dropped.
                string[] fields = { "BID", "OFR", "LTP", "LTV", "TTV", "UTM", "DAY_OPEN_MID", "DAY_NET_CHG_MID","DAY_HIGH", "DAY_LOW" };
                // Uses DISTINCT mode with snapshot disabled, so only updates after the
                // subscription arrive.
                ExtendedTableInfo info = new ExtendedTableInfo(parts, "DISTINCT", fields, false);
                SubscribedTableKey[] stks = _client.SubscribeItems(info, this._tableListener);

                foreach (SubscribedTableKey key in stks)
                {
                    string msg = key.ToString();
                }
                LogIt(System.Reflection.MethodBase.GetCurrentMethod(), "Subscribing: Finished");

            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// The epic is the trimmed text before '='. With no '=', epic stays empty, so the result is
        /// true only if an empty key exists. The search is a linear scan over the keys.
        /// </summary>
        private bool SymbolExists(string AEpicSymbolPair)
        {
            string epic = string.Empty;
            bool result = false;

            string[] pair = AEpicSymbolPair.Split('=');
            if (pair.Length >= 2)
            {
                epic = pair[0].Trim();

            }

            try
            {
                foreach (KeyValuePair<string, string> kvp in _symbols)
                {
                    if (kvp.Key == epic)
                    {
                        result = true;
                        break;
                    }
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// Contains on a KeyValuePair matches key and value together. For "AB.CD=Y" when "AB.CD=X"
        /// is stored, the pair is not found, Add throws on the duplicate key, and the exception is
        /// logged.
        /// </summary>
        private void AddSymbolToList(string AEpicSymbol)
        {
            string[] pair = AEpicSymbol.Split('=');
            if (pair.Length < 2)
                return;

            try
            {
                KeyValuePair<string, string> kvp1 = new KeyValuePair<string, string>(pair[0], pair[1]);

                if (!_symbols.Contains(kvp1))
                {
                    _symbols.Add(pair[0], pair[1]);
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// The pair is stored before the subscribe attempt, so a symbol added while disconnected is
        /// still subscribed by the next ConnectToIG. An epic that already exists is ignored, even
        /// with a different symbol.
        /// </summary>
        public void Subscribe(string AEpicSymbolPair)
        {
            try
            {
                if (!SymbolExists(AEpicSymbolPair))
                {
                    AddSymbolToList(AEpicSymbolPair);
                    SubscribeTickChart(AEpicSymbolPair);
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }

        public void TimerUpdate()
        {
            try
            {
                ProcessQueue();



            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }

        }

        public void Unsubscribe(string ASymbol)
        {
            try
            {

            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }

        #endregion PublicMethods







        #region PrivateMethods


        /// <summary>
        /// Tokens are cleared first, so a failed login leaves them empty rather than keeping old
        /// values. IGHttp logs its own errors, so failure reaches ConnectToIG as empty strings, not
        /// as an exception.
        /// </summary>
        private async Task InitializeConnection()
        {
            try
            {
                string credentialsUrl = _environment == "LIVE"
                ? "https://api.ig.com/gateway/deal/session"
                : "https://demo-api.ig.com/gateway/deal/session";



                LogIt(System.Reflection.MethodBase.GetCurrentMethod(), "Start");
                _cst = string.Empty;
                _securityToken = string.Empty;


                IGHttp http = new IGHttp(credentialsUrl, _apiKey, _userId, _password);
                await http.GetCredentials();
                _cst = http.CST;
                _url = http._lightstreamerEndpoint;
                _securityToken = http.SecurityToken;
                _refreshToken = http.RefreshToken;

                LogIt(System.Reflection.MethodBase.GetCurrentMethod(), "Finished");
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex, "");
            }
        }

        /// <summary>
        /// Runs only from Ready. If either token is empty, the state is cycled NotReady then Ready
        /// and the method returns, so a later Connect can retry.
        /// </summary>
        private async Task ConnectToIG()
        {
            try
            {

                if (_state.State == SSEnums.ConnectionState.Ready)
                {
                    LogIt(System.Reflection.MethodBase.GetCurrentMethod(), "Start");
                    
                    await InitializeConnection();

                    if (_cst.Length == 0 || _securityToken.Length == 0)
                    {
                        _state.Set(SSEnums.ConnectionState.NotReady, "");
                        _state.Set(SSEnums.ConnectionState.Ready, "");
                        LogIt(System.Reflection.MethodBase.GetCurrentMethod(), "Login failed");
                        return;
                    }

                    _connectionInfo.User = _userId;
                    _connectionInfo.Adapter = "DEFAULT";
                    // With a CST of "abc" and a token of "def", the password is "CST-abc|XST-def".
                    _connectionInfo.Password = string.Format("CST-{0}|XST-{1}", _cst, _securityToken);
                    _connectionInfo.PushServerUrl = _url;

                    // If opening the connection throws, the catch logs it before Connected is set,
                    // so the state stays Ready and Connect can run again.
                    _client.OpenConnection(_connectionInfo, _connectionListener);
                    
                    if (_cst.Length > 0 && _securityToken.Length > 0)
                    {
                        _state.Set(SSEnums.ConnectionState.Connected, "");
                        // ToList copies the pairs, so an addition to _symbols during the loop does
                        // not invalidate the enumeration.
                        foreach (KeyValuePair<string, string> kvp in _symbols.ToList())
                        {
                            SubscribeTickChart(kvp.Key + "=" + kvp.Value);
                        }
                    }

                    LogIt(System.Reflection.MethodBase.GetCurrentMethod(), "Finished");


                }

            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }
        }


        private void ProcessQueue()
        {
            string[] lines = _queueLog.GetAll();
            foreach (string msg in lines)
            {
                LogIt(System.Reflection.MethodBase.GetCurrentMethod(), msg);
            }
        }
        #endregion PrivateMethods


        #region PublicMethods

        /// <summary>
        /// Reads the epoch as seconds after 1970-01-01 UTC. Interval "T" keeps seconds, "1" and
        /// "15" keep minutes, and any other interval gives the date only. Example: 86400 with "1"
        /// gives "1970-01-02T00:00".
        /// </summary>
        private string GetFormattedDate(string AEpoch,string AInterval)
        {
            string result = string.Empty;
            DateTime result1 = DateTime.MinValue;

            long epoch = SSLibrary.StrToLong(AEpoch, 0);

            try
            {
                DateTime dtBase = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                result1 = dtBase.AddSeconds(epoch);
                if (AInterval == "T")
                {
                    result = result1.ToString("yyyy-MM-dd") + "T" + result1.ToString("HH:mm:ss");
                }
                else if (AInterval == "1" || AInterval == "15")
                {
                    result = result1.ToString("yyyy-MM-dd") + "T" + result1.ToString("HH:mm");
                }
                else
                {
                    result = result1.ToString("yyyy-MM-dd");
                }
            }
            catch
            {

            }

            return result;
        }

        /// <summary>
        /// The input is trimmed and uppercased before matching; an unknown interval gives "", which
        /// is still placed in the request URL.
        /// </summary>
        private string GetResolution(string AInterval)
        {
            string result = "";
            string test = AInterval.Trim().ToUpper();

            switch (test)
            {
                case "D":
                    result = "DAY";
                    break;

                case "W":
                    result = "WEEK";
                    break;

                case "M":
                    result = "MONTH";
                    break;

                case "1":
                    result = "MINUTE";
                    break;

                case "T":
                    result = "SECOND";
                    break;

                case "15":
                    result = "MINUTE_15";
                    break;
            }

            return result;
        }

        /// <summary>
        /// Maps each resolution back to its interval code, so "DAY" yields "D" and the file for
        /// symbol XYZ becomes "XYZ.D". An unknown resolution gives "" and a name ending in a dot.
        /// </summary>
        string GetFileExtension(string AResolution)
        {
            string result = "";

            if (AResolution == "DAY")
                result = "D";

            if (AResolution == "SECOND")
                result = "T";

            if (AResolution == "MINUTE")
                result = "1";

            if (AResolution == "MINUTE_15")
                result = "15";

            if (AResolution == "WEEK")
                result = "W";

            if (AResolution == "MONTH")
                result = "M";

            return result;
        }

        /// <summary>
        /// Writes one file per symbol and interval under the working directory's IG\History folder
        /// and overwrites any earlier file. Each line holds the bid open, high, low and close, the
        /// volume, the local time, and snapshotTime with '/' replaced by '-'. Every field is
        /// followed by '|', and lines end in CRLF. The history notice is enqueued only after the
        /// file is written, and any exception skips it.
        /// </summary>
        private void SaveToFile(string AContent, string ASymbol, string AInterval, string AResolution)
        {
            try
            {
                StringBuilder sb = new StringBuilder();

                string folder = SSLibrary.GetWorkingDirectory() + "\\IG\\History\\";

                if (!System.IO.Directory.Exists(folder))
                {
                    System.IO.Directory.CreateDirectory(folder);
                }
                var extension = GetFileExtension(AResolution);
                var filename = SSLibrary.SanitizeFilename(ASymbol + "." + extension);

                var fullfilename = folder + filename;

                IGHistoryClass.HistoryClass hc = JsonConvert.DeserializeObject<IGHistoryClass.HistoryClass>(AContent);

                foreach (IGHistoryClass.Price price in hc.prices)
                {
                    string dt = price.snapshotTime.Replace('/', '-');

                    DateTime dtUTC = price.snapshotTimeUTC;

                    DateTime localTime = dtUTC.ToLocalTime();

                    sb.Append(Convert.ToDecimal(price.openPrice.bid)).Append("|");
                    sb.Append(Convert.ToDecimal(price.highPrice.bid)).Append("|");
                    sb.Append(Convert.ToDecimal(price.lowPrice.bid)).Append("|");
                    sb.Append(Convert.ToDecimal(price.closePrice.bid)).Append("|");
                    sb.Append(Convert.ToDecimal(price.lastTradedVolume)).Append("|");
                    sb.Append(localTime.ToString("yyyy-MM-dd HH:mm:ss")).Append("|");
                    sb.Append(dt).Append("|");
                    sb.Append("\r\n");

                }

                using (System.IO.StreamWriter w = new System.IO.StreamWriter(fullfilename))
                {
                    w.Write(sb.ToString());
                    w.Close();
                }

                SSHistoryClass hist = new SSHistoryClass();
                hist.Feed = SSEnums.Vendors.IG.ToString();
                hist.Symbol = ASymbol;
                hist.Interval = AInterval;
                hist.Filename = fullfilename;
                _queueFeed.Enqueue(hist.ToString());



            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }

        }



        /// <summary>
        /// Expects interval, start_time and end_time (epoch seconds) and a symbol of the form
        /// epic=symbol, returning quietly when there is no '='. The dates are URL-encoded because
        /// they contain ':'. The request uses the CST and security token from the last login, so it
        /// depends on a prior successful Connect.
        /// </summary>
        private async Task DownloadData(string[] AList)
        {

            string content = "";

            string interval = SSLibrary.GetValue("interval", AList);
            string startTimeEpoch = SSLibrary.GetValue("start_time", AList);
            string endTimeEpoch = SSLibrary.GetValue("end_time", AList);

            string startTime = GetFormattedDate(startTimeEpoch, interval);
            string endTime = GetFormattedDate(endTimeEpoch, interval);

            string symbolPacket = SSLibrary.GetValue("symbol", AList);

            string[] parts = symbolPacket.Split('=');
            startTime = HttpUtility.UrlEncode(startTime);
            endTime = HttpUtility.UrlEncode(endTime);

            if (parts.Length < 2)
            {
                return;
            }

            string epic = parts[0].Trim();
            string symbol = parts[1].Trim();
            string resolution = GetResolution(interval);

            string sUrl = $"https://demo-api.ig.com/gateway/deal/prices/{epic}?resolution={resolution}&from={startTime}&to={endTime}&pageSize=100000";

            HttpClient client = new HttpClient();
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, new Uri(sUrl));

            try
            {
                request.Headers.Add("VERSION", "3");
                request.Headers.Add("CST", _cst);
                request.Headers.Add("X-IG-API-KEY", _apiKey);
                request.Headers.Add("X-SECURITY-TOKEN", _securityToken);
                request.Headers.Add("Accept", "application/json; charset=UTF-8");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), e, "");
            }

            LogIt(System.Reflection.MethodBase.GetCurrentMethod(), sUrl);

            // Send failures are not caught here; they fault the returned task and reach the
            // continuation in RequestHistory.
            HttpResponseMessage response = await client.SendAsync(request);



            // On a non-success status, only the response description is logged, and no file or
            // notice is produced.
            if (response.IsSuccessStatusCode)
            {
                content = await response.Content.ReadAsStringAsync();
                SaveToFile(content, symbol, interval,resolution);
            }
            else
            {
                LogIt(System.Reflection.MethodBase.GetCurrentMethod(), $"Download Failed. Response: {response}");
            }



        }
        public void RequestHistory(string[] AList)
        {
            // The download runs without being awaited; the continuation runs only when the task
            // faults, and logs its AggregateException.
            var task = DownloadData(AList).ContinueWith(t => MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), t.Exception, ""), TaskContinuationOptions.OnlyOnFaulted);
        }

        #endregion PublicMethods
    }
}
