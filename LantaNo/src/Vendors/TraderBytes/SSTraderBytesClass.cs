/*
 * Connects to the ddfplus streaming service, turns each incoming quote into an SSDataClass string
 * on the shared feed queue, and downloads historical bars over HTTP into pipe-delimited files. The
 * constructor takes the queues from MainForm and moves an SSStateClass from NotReady to Ready
 * around InitFeed, which sets up the static Connection and creates the Client with its handlers.
 * Connect reads symbols and credentials; EnableSymbols rebuilds the client's subscription string
 * from _symbols, which Subscribe and Unsubscribe also edit. Connection status events drive the
 * state that Status reports. RequestHistory runs DownloadData and then SaveToFile, which queues a
 * history record or, after a failed download, a message.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Runtime.InteropServices;
using ddfplus;

namespace LantaNo.Vendors.TraderBytes
{
    public class SSTraderBytesClass : IVendorInterface, IDisposable
    {
        /// <summary>
        /// Its kind is Unspecified, and DateTime subtraction ignores kind, so Epoch in
        /// Client_NewQuote counts seconds from 1970 on the local clock rather than on UTC.
        /// </summary>
        private static DateTime _epochDateTime = new DateTime(1970, 1, 1);
        private string _username { get; set; }
        private string _password { get; set; }
        /// <summary>
        /// History bars are read as Eastern time (GetLocalBarTime) and streaming quote timestamps
        /// as Central time (GetLocalUpdateTime); both are converted to the machine's zone.
        /// </summary>
        private TimeZoneInfo _easternTimeZoneInfo = GarvaNor.SSLibrary.FindTimeZone("Eastern Standard Time");
        private TimeZoneInfo _centralTimeZoneInfo = GarvaNor.SSLibrary.FindTimeZone("Central Standard Time");

        public string Name { get; private set; } = "TraderBytesClass";
        /// <summary>
        /// Counts quotes, not bytes: Client_NewQuote adds one for each non-null quote, and Status
        /// shows the total.
        /// </summary>
        private Int64 _bytes { get; set; } = 0;

        // From app.config
        GarvaNor.SSQueue _queueFeed { get; set; } = null;
        GarvaNor.SSQueue _queueSoftware { get; set; } = null;

        // TraderBytes Client
        ddfplus.Client _client { get; set; } = null;

        // Our list of symbols
        List<string> _symbols { get; set; } = new List<string>();

        public SSEnums.Vendors Vendor { get; private set; } = SSEnums.Vendors.TraderBytes;
        /// <summary>
        /// Set by the constructor and by Connection_StatusChange. If its construction throws, it
        /// stays null, Status then fails inside its own try and returns "Unknown".
        /// </summary>
        private SSStateClass _state = null;
        /// <summary>
        /// Order matters: the queues are set before SSStateClass is given _queueFeed. InitFeed logs
        /// its own exceptions and returns, so Ready is reached even when part of the feed setup
        /// threw.
        /// </summary>
        public SSTraderBytesClass()
        {
            try
            {
                _queueFeed = MainForm.QueueFeed;
                _queueSoftware = MainForm.QueueSoftware;

                _state = new SSStateClass(SSEnums.Vendors.TraderBytes, _queueFeed);
                _state.Set(SSEnums.ConnectionState.NotReady);

                InitFeed();

                _state.Set(SSEnums.ConnectionState.Ready);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Disconnects first so the old subscription string is cleared, then reads the symbols,
        /// username and password values. The credentials go to the shared Connection and stay in
        /// fields for GetUrl. ProcessSymbols only adds, so symbols from earlier calls remain in
        /// _symbols and are subscribed again with the new ones.
        /// </summary>
        public void Connect(string[] AList)
        {
            try
            {
                Disconnect();

                string symbols = GarvaNor.SSLibrary.GetValue("symbols", AList);
                _username = GarvaNor.SSLibrary.GetValue("username", AList);
                _password = GarvaNor.SSLibrary.GetValue("password", AList);

                // Connection is used through its type name, so these settings belong to the
                // ddfplus Connection type and are shared by every instance in the process.
                Connection.Username = _username;
                Connection.Password = _password;

                ProcessSymbols(symbols);
                EnableSymbols();
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Returns at once before InitFeed has created a client. Otherwise it empties the
        /// subscription string and closes the shared Connection. _symbols is kept, so a later
        /// EnableSymbols resends the same list.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                if (_client == null)
                {
                    return;
                }
                _client.Symbols = "";
                Connection.Close();
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Detaches the StatusChange handler that InitFeed added, so the static Connection event no
        /// longer refers to this instance.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Disconnect();
                Connection.StatusChange -= new Connection.StatusChangeEventHandler(Connection_StatusChange);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Calls Dispose inside one more catch.
        /// </summary>
        public void Free()
        {
            try
            {
                Dispose();
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        public void GetQuotes()
        {
        }

        public void LogIt(string ASender, string AMessage)
        {
        }

        public void Login(string[] AList)
        {
        }

        public void Save(string[] AList)
        {
        }

        /// <summary>
        /// Shows "Connected: n", with n the quote count, only while the state is Connected; after
        /// 1500 quotes that reads "Connected: 1500". Every other state, Retrying and Error
        /// included, shows "Disconnected".
        /// </summary>
        public string Status()
        {
            string result = "Unknown";
            try
            {
                result = _state.State == SSEnums.ConnectionState.Connected ? $"Connected: {_bytes}" : "Disconnected";
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e);
            }
            return result;
        }

        /// <summary>
        /// Adds the symbol only if it is absent, then resends the whole list; a duplicate request
        /// still reassigns the unchanged string.
        /// </summary>
        public void Subscribe(string ASymbol)
        {
            try
            {
                AddSymbol(ASymbol);
                EnableSymbols();
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, ASymbol);
            }

        }

        public void TimerUpdate()
        {
        }

        /// <summary>
        /// Removes the first exact match and resends the list; an unknown symbol leaves the list
        /// unchanged, but it is still reassigned.
        /// </summary>
        public void Unsubscribe(string ASymbol)
        {
            try
            {
                RemoveSymbol(ASymbol);
                EnableSymbols();
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void InitFeed()
        {
            try
            {
                // Subscribe to StatusChange event
                Connection.Properties["streamingversion"] = "3";
                Connection.StatusChange += new Connection.StatusChangeEventHandler(Connection_StatusChange);
                Connection.Port = 0;
                Connection.Server = "";
                Connection.Username = "";
                Connection.Password = "";
                Connection.Mode = ConnectionMode.Streaming;
                // Sometimes helpful to see what's going on
                Connection.Properties["traceinfo"] = true;
                Connection.Properties["traceerrors"] = true;
                Connection.Properties["tracewarnings"] = true;
                // Validate local system clock by server
                Connection.Properties["timestampcorrectionenabled"] = false;

                // Created after the Connection settings. Its four handlers bring quotes, messages,
                // errors and timestamps into this class, and Disconnect and EnableSymbols test
                // _client for null to learn whether this step ran.
                _client = new Client();
                _client.Error += new Client.ErrorEventHandler(Client_Error);
                _client.NewQuote += new Client.NewQuoteEventHandler(Client_NewQuote);
                _client.NewMessage += new Client.NewMessageEventHandler(Client_NewMessage);
                _client.NewTimestamp += new Client.NewTimestampEventHandler(Client_NewTimestamp);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Maps each of the six listed ddfplus statuses to the SSEnums state of the same name; any
        /// other status leaves the state as it was.
        /// </summary>
        private void Connection_StatusChange(object sender, ddfplus.Net.StatusChangeEventArgs e)
        {
            try
            {
                switch (e.NewStatus)
                {
                    case ddfplus.Net.Status.Error:
                        _state.Set(SSEnums.ConnectionState.Error);
                        break;
                    case ddfplus.Net.Status.Retrying:
                        _state.Set(SSEnums.ConnectionState.Retrying);
                        break;
                    case ddfplus.Net.Status.Connected:
                        _state.Set(SSEnums.ConnectionState.Connected);
                        break;
                    case ddfplus.Net.Status.Connecting:
                        _state.Set(SSEnums.ConnectionState.Connecting);
                        break;
                    case ddfplus.Net.Status.Disconnected:
                        _state.Set(SSEnums.ConnectionState.Disconnected);
                        break;
                    case ddfplus.Net.Status.Disconnecting:
                        _state.Set(SSEnums.ConnectionState.Disconnecting);
                        break;
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void Client_NewTimestamp(object sender, ddfplus.Client.NewTimestampEventArgs e)
        {
        }

        /// <summary>
        /// Logs every server message at info level with no further handling.
        /// </summary>
        private void Client_NewMessage(object sender, Client.NewMessageEventArgs e)
        {
            MainForm.Log.Info(MethodBase.GetCurrentMethod(), e.Message.ToString());
        }

        /// <summary>
        /// Returns "T" when the quote is a trade or volume trade, or has Delayed or RealTime
        /// permission, and "" otherwise. Every branch writes the same letter, so the order of the
        /// checks does not matter. A real-time quote that is not a trade still gets "T", so
        /// Client_NewQuote leaves Recap false for it.
        /// </summary>
        private string GetFlags(Quote AQuote)
        {
            string result = "";

            try
            {
                if (AQuote.IsTrade) result = "T";
                if (AQuote.IsVolumeTrade) result = "T";
                if (AQuote.Permission == Permission.Delayed) result = "T";
                if (AQuote.Permission == Permission.RealTime) result = "T";
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }

            return result;
        }

        /// <summary>
        /// Builds one SSDataClass per quote, copying each session price, size and volume only when
        /// it is nonzero, and bid and ask only when positive. Fields not copied keep whatever
        /// SSDataClass starts with.
        /// </summary>
        private void Client_NewQuote(object sender, Client.NewQuoteEventArgs e)
        {
            try
            {
                Quote quote = e.Quote;
                if (quote == null)
                {
                    return;
                }
                // Counted before any field is read, so a quote that throws later is still counted.
                _bytes++;
                string flags = GetFlags(quote);
                // A missing "combined" session makes the reads below throw; the catch logs it and
                // the quote is dropped. "previous" may be null and is tested below.
                Session session = quote.Sessions["combined"];
                Session sessionPrev = quote.Sessions["previous"];
                SSDataClass instance = new SSDataClass();
                instance.Feed = SSEnums.Vendors.TraderBytes.ToString();
                instance.Type = SSEnums.DataPacketType.Feed.ToString();
                instance.Caller = "Client_NewQuote";
                instance.Recap = false;
                instance.Symbol = quote.Symbol;
                if (session.Open1 != 0)
                    instance.Open = session.Open1;
                if (session.High != 0)
                    instance.High = session.High;
                if (session.Low != 0)
                    instance.Low = session.Low;
                if (session.Last != 0)
                    instance.Last = session.Last;
                if (session.Previous != 0)
                    instance.PrevClose = session.Previous;
                if (quote.Bid > 0)
                    instance.Bid = quote.Bid;
                if (quote.Ask > 0)
                    instance.Ask = quote.Ask;
                if (quote.BidSize != 0)
                    instance.BidSize = quote.BidSize;
                if (quote.AskSize != 0)
                    instance.AskSize = quote.AskSize;
                if (session.Volume != 0)
                    instance.Volume = session.Volume;
                if (session.LastSize != 0)
                    instance.LastSize = session.LastSize;
                // A nonzero previous-session Close1 overwrites the PrevClose taken from the
                // combined session; Previous 4500.25 and Close1 4501.00 give 4501.00.
                if (sessionPrev != null)
                {
                    if (sessionPrev.Close1 != 0)
                    {
                        instance.PrevClose = sessionPrev.Close1;
                    }
                    if (sessionPrev.OpenInterest != 0)
                    {
                        instance.OpenInterest = sessionPrev.OpenInterest;
                    }
                }
                // UpdateTime and Epoch are set only for trades, volume trades or delayed quotes.
                // The vendor timestamp is read as Central time and made local; Epoch is the whole
                // seconds since 1970 on that clock, truncated by the cast, so local 1970-01-02
                // 00:00:30 gives 86430. If the conversion fails, UpdateTime is DateTime.MinValue
                // and Epoch becomes -62135596800.
                if (quote.IsTrade || quote.IsVolumeTrade || quote.Permission == Permission.Delayed)
                {
                    instance.UpdateTime = GetLocalUpdateTime(quote.Timestamp);
                    TimeSpan unixBaseTimeSpan = instance.UpdateTime - _epochDateTime;
                    double seconds = unixBaseTimeSpan.TotalSeconds;
                    instance.Epoch = (long)seconds;
                }
                // Recap is true only when GetFlags returned "", that is a non-trade quote whose
                // permission is neither Delayed nor RealTime.
                if (flags.IndexOf("T") < 0)
                {
                    instance.Recap = true;
                }
                if (quote.Permission == Permission.Delayed)
                {
                    instance.Delayed = true;
                }
                // One serialized item per quote goes on the feed queue.
                _queueFeed.Enqueue(instance.ToString());
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void Client_Error(object sender, Client.ErrorEventArgs e)
        {
            MainForm.Log.Error(MethodBase.GetCurrentMethod(), e.Description.ToString());
        }

        /// <summary>
        /// List IndexOf uses exact, case-sensitive string equality, so only an identical entry is
        /// removed, and only the first.
        /// </summary>
        private void RemoveSymbol(string ASymbol)
        {
            try
            {
                int index = _symbols.IndexOf(ASymbol);
                if (index >= 0)
                {
                    _symbols.RemoveAt(index);
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Adds only when absent, so the list holds no exact duplicates, though "es" and "ES" count
        /// as different symbols.
        /// </summary>
        private void AddSymbol(string ASymbol)
        {
            try
            {
                int index = _symbols.IndexOf(ASymbol);
                if (index < 0)
                {
                    _symbols.Add(ASymbol);
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Splits on commas without trimming, so "ES, NQ" adds "ES" and " NQ", and a trailing comma
        /// adds one empty string. A null argument makes Split throw, which is logged, and nothing
        /// is added.
        /// </summary>
        private void ProcessSymbols(string ASymbols)
        {
            try
            {
                string[] list = ASymbols.Split(',');
                foreach (string symbol in list)
                {
                    AddSymbol(symbol);
                }
            }
            catch (Exception ex)
            {

                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Appends "=sSB," after every symbol, so [ES, NQ] gives "ES=sSB,NQ=sSB," with a trailing
        /// comma, and an empty list gives "". The string is built before the null test, but nothing
        /// is sent unless InitFeed created the client.
        /// </summary>
        private void EnableSymbols()
        {
            try
            {
                string symbols = "";
                foreach (string symbol in _symbols)
                {
                    symbols = $"{symbols}{symbol}=sSB,";
                }
                if (_client == null)
                {
                    return;
                }
                _client.Symbols = symbols;
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Treats a symbol as a stock unless '*' or the two-digit current or next year appears
        /// after its first character (IndexOf &gt; 0). With year digits yy, a symbol such as ESZyy
        /// counts as not a stock, while AAPL and "*ES" count as stocks. A null symbol throws, is
        /// logged, and leaves true.
        /// </summary>
        private bool IsStock(string ASymbol)
        {
            bool result = true;
            try
            {
                var year_now = DateTime.Now;
                string y1 = year_now.ToString("yy");
                var year_end = DateTime.Now;
                year_end = year_end.AddYears(1);
                string y2 = year_end.ToString("yy");

                if (ASymbol.IndexOf("*") > 0) result = false;
                else if (ASymbol.IndexOf(y1) > 0) result = false;
                else if (ASymbol.IndexOf(y2) > 0) result = false;
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e);
            }
            return result;
        }

        /// <summary>
        /// D, W and M go to queryeod.ashx with type daily, weekly or monthly; data is still empty
        /// at that point, so type is just the word. T adds no page. Any other interval picks a
        /// minutes page from the symbol, and type stays empty, so the query ends with an empty data
        /// value.
        /// </summary>
        private string GetUrl(string[] AList)
        {
            string result = "http://ds01.ddfplus.com/historical/";

            try
            {
                string symbol = GarvaNor.SSLibrary.GetValue("symbol", AList);
                string interval = GarvaNor.SSLibrary.GetValue("interval", AList);
                string startdate = GarvaNor.SSLibrary.GetValue("start", AList);
                string stopdate = GarvaNor.SSLibrary.GetValue("stop", AList);

                string data = String.Empty;
                string type = String.Empty;

                bool isStockData = IsStock(symbol);

                switch (interval)
                {
                    case "D":
                        result += "queryeod.ashx";
                        type = $"daily{data}";
                        break;
                    case "W":
                        result += "queryeod.ashx";
                        type = $"weekly{data}";
                        break;
                    case "M":
                        result += "queryeod.ashx";
                        type = $"monthly{data}";
                        break;
                    case "T":
                        break;
                    default:
                        string page = "queryminutes.ashx";
                        // "*1" anywhere selects querynearbyminutes.ashx, so ES*1 goes there.
                        // Otherwise stock symbols such as AAPL get queryformtminutes.ashx, and
                        // other symbols keep queryminutes.ashx.
                        if (symbol.IndexOf("*1") >= 0)
                        {
                            data = "nearest";
                            page = "querynearbyminutes.ashx";
                        }
                        else
                        {
                            data = "continue";
                            if (isStockData)
                            {
                                page = "queryformtminutes.ashx";
                            }
                        }
                        result += page;
                        break;
                }
                // Username, password and symbol are escaped; interval and dates are appended as
                // given. Before Connect the credentials are null, so EscapeDataString throws, the
                // catch logs it, and the partly built URL is returned and still requested.
                result = $"{result}?username={Uri.EscapeDataString(_username)}";
                result = $"{result}&password={Uri.EscapeDataString(_password)}";
                result = $"{result}&symbol={Uri.EscapeDataString(symbol)}"; // AAPL
                result = $"{result}&interval={interval}"; // time interval in minutes. accepted values 1-5
                result = $"{result}&start={startdate}"; // Start date for data request. format yyyymmdd; example 20170114
                result = $"{result}&end={stopdate}"; // End date for data request (optional; defaults to same as start date). format yyyymmdd; example 20170120
                result = $"{result}&data={type}"; // Type of data. Used only for historical. accepted values: last, snapshot, fileorder, daily, weekly, monthly
                result += "&dividend=true";
                result += "&order=asc";
                result += "&volumn=contract";
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
            return result;
        }

        /// <summary>
        /// Fetches the whole reply as one string and splits it on '\n' only. Any error, the URL
        /// request included, is logged and null is returned, which SaveToFile turns into a message.
        /// </summary>
        private string[] DownloadData(string[] AList)
        {
            string[] result = null;
            try
            {
                MainForm.InitRegionSettings();
                var url = GetUrl(AList);
                using (var client = new WebClient())
                {
                    string data = client.DownloadString(url);
                    if (data != null)
                    {
                        result = data.Split('\n');
                    }
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
            return result;
        }

        /// <summary>
        /// Removes the first '/' only, then replaces every '*' with '_': "EUR/USD" becomes "EURUSD"
        /// and "ES*1" becomes "ES_1". The '*' test looks at the original string, which gives the
        /// same answer because removing '/' never changes the '*' count.
        /// </summary>
        private string Clean(string AString)
        {
            string result = AString;
            int index = AString.IndexOf('/');
            if (index >= 0)
            {
                result = AString.Remove(index, 1);
            }
            index = AString.IndexOf('*');
            if (index >= 0)
            {
                result = result.Replace('*', '_');
            }
            return result;
        }

        /// <summary>
        /// The kind is cleared because ConvertTime throws when the source zone does not match a
        /// Local or Utc kind. The value is then read as Eastern wall time and shifted to the
        /// machine's zone. An error, such as a time inside a daylight-saving gap, is logged and
        /// DateTime.MinValue is returned.
        /// </summary>
        private DateTime GetLocalBarTime(DateTime ABarTime)
        {
            DateTime result = DateTime.MinValue;
            try
            {
                DateTime t = DateTime.SpecifyKind(ABarTime, DateTimeKind.Unspecified);
                result = TimeZoneInfo.ConvertTime(t, _easternTimeZoneInfo, TimeZoneInfo.Local);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e);
            }
            return result;
        }

        /// <summary>
        /// Same steps as GetLocalBarTime, with Central time as the source. The result feeds
        /// UpdateTime and Epoch.
        /// </summary>
        private DateTime GetLocalUpdateTime(DateTime ABarTime)
        {
            DateTime result = DateTime.MinValue;
            try
            {
                DateTime t = DateTime.SpecifyKind(ABarTime, DateTimeKind.Unspecified);
                result = TimeZoneInfo.ConvertTime(t, _centralTimeZoneInfo, TimeZoneInfo.Local);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e);
            }
            return result;
        }

        /// <summary>
        /// Everything except D, W, M, Q and Y, after upper-casing and trimming, counts as intraday,
        /// T and numeric minute counts included. A null interval throws, is logged, and yields
        /// true.
        /// </summary>
        private bool IsIntraday(string AInterval)
        {
            bool result = true;
            try
            {
                AInterval = AInterval.ToUpper().Trim();
                if (AInterval == "D" || AInterval == "W" || AInterval == "Y" || AInterval == "Q" || AInterval == "M")
                {
                    result = false;
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e);
            }
            return result;
        }

        /// <summary>
        /// True only when '*' appears after the first character: ES*1 is a continuation, "*ES" is
        /// not.
        /// </summary>
        private bool IsContinuation(string ASymbol)
        {
            bool result = false;
            try
            {
                if (ASymbol.IndexOf("*") > 0)
                {
                    result = true;
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e);
            }
            return result;
        }

        /// <summary>
        /// When the download failed (AData null), it queues an SSMessageClass with only Feed set
        /// instead of a history record. Otherwise each line with at least seven comma-separated
        /// fields becomes one row O|H|L|C|V|local time|vendor time|. Shorter lines, blank ones
        /// included, are skipped.
        /// </summary>
        private void SaveToFile(string[] AList, string[] AData)
        {
            if (AData == null)
            {
                SSMessageClass message = new SSMessageClass();
                message.Feed = SSEnums.Vendors.TraderBytes.ToString();
                _queueFeed.Enqueue(message.ToString());
                return;
            }
            try
            {
                StringBuilder sb = new StringBuilder();

                // The folder ends with a backslash, so path is folder plus name. The containment
                // check still matters because the cleaned symbol can keep '\' or "..".
                string folder = GarvaNor.SSLibrary.GetWorkingDirectory() + @"\TraderBytes\History\";
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                string symbol = GarvaNor.SSLibrary.GetValue("symbol", AList);
                string interval = GarvaNor.SSLibrary.GetValue("interval", AList);

                string cleanSymbol = Clean(symbol);
                string name = cleanSymbol + "." + interval;
                string path = folder + name;
                if (!IsInsideFolder(folder, path))
                {
                    MainForm.Log.Error(MethodBase.GetCurrentMethod(), $"Invalid history file name: {name}");
                    return;
                }

                DateTime barTimeInstance = DateTime.MinValue;

                MainForm.InitRegionSettings();
                foreach (var line in AData)
                {
                    string[] tokens = line.Split(',');
                    if (tokens.Length < 7)
                    {
                        continue;
                    }
                    // When the first field parses to DateTime.MinValue, the second field is parsed
                    // as the bar time instead.
                    DateTime date = GarvaNor.SSLibrary.DateTimeStringToDateTime(tokens[0]);
                    int offset = 2;       // skip symbol
                    if (date.CompareTo(DateTime.MinValue) == 0)
                    {
                        barTimeInstance = GarvaNor.SSLibrary.DateTimeStringToDateTime(tokens[1]);
                    }
                    else
                    {
                        barTimeInstance = GarvaNor.SSLibrary.DateTimeStringToDateTime(tokens[0]); // date comes in separate, so date+time
                    }
                    // The length checks keep indices offset to offset+4 in range: seven fields for
                    // offset 2, eight for offset 3. A continuation intraday row such as ES*1 at
                    // interval 5 with eight fields reads fields 3 to 7 as O, H, L, C, V.
                    if (IsContinuation(symbol) && IsIntraday(interval) && tokens.Length > 7)
                    {
                        offset = 3; // skip front symbol reference
                    }
                    DateTime localBarTime = GetLocalBarTime(barTimeInstance);
                    sb.Append(tokens[offset++]).Append("|"); // O
                    sb.Append(tokens[offset++]).Append("|"); // H
                    sb.Append(tokens[offset++]).Append("|"); // L
                    sb.Append(tokens[offset++]).Append("|"); // C
                    sb.Append(tokens[offset++]).Append("|"); // V
                    sb.Append(localBarTime.ToString("yyyy-MM-dd HH:mm:ss")).Append("|"); // LOCAL DT
                    sb.Append(barTimeInstance.ToString("yyyy-MM-dd HH:mm:ss")).Append("|"); // VENDOR DT
                    sb.Append("\r\n");
                }
                // StreamWriter(path) creates or truncates the file, so each request replaces the
                // history for that symbol and interval.
                StreamWriter sw = new StreamWriter(path);
                try
                {
                    sw.Write(sb.ToString());
                    sw.Flush();
                }
                finally
                {
                    sw.Close();
                }
                sw.Dispose();
                sw = null;
                sb.Clear();
                sb = null;

                // Queued only after the writer is closed, and it carries Interval as well as
                // Symbol and Filename.
                SSHistoryClass history = new SSHistoryClass();
                history.Feed = SSEnums.Vendors.TraderBytes.ToString();
                history.Symbol = symbol;
                history.Interval = interval;
                history.Filename = path;
                _queueFeed.Enqueue(history.ToString());
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// Same containment test as in the Schwab saver. With root C:\w\TraderBytes\History\, a
        /// path C:\w\TraderBytes\History\..\x.5 resolves to C:\w\TraderBytes\x.5 and fails.
        /// </summary>
        private static bool IsInsideFolder(string AFolder, string APath)
        {
            string root = Path.GetFullPath(AFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(APath).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Runs synchronously on the caller's thread: download, then save. A failed download
        /// reaches SaveToFile as null.
        /// </summary>
        public void RequestHistory(string[] AList)
        {
            string[] results = DownloadData(AList);
            SaveToFile(AList, results);
        }
    }
}
