using Newtonsoft.Json;
using GarvaNor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using uPLibrary.Networking.M2Mqtt;
using uPLibrary.Networking.M2Mqtt.Messages;

// The classes below repeat Vendors/ClientParams/Schwab, Vendors/HistoryParams/Schwab and Vendors/Schwab/SSHistoryClass.cs (the fuller copies, which are built).
#if LANTANO_MAIN_REPEATS
namespace LantaNo
{
    namespace Vendors
    {
        namespace ClientParams
        {
            namespace Schwab
            {
                public class TRN
                {
                    public int ID { get; set; }
                }

                public class Params
                {
                    public string[] Symbols { get; set; }
                    public SSClientParams ClientParams { get; set; }
                }

                public class RootObject
                {
                    public string Action { get; set; }
                    public string SessionId { get; set; }
                    public Params Params { get; set; }
                }

                public class SSClientParams
                {
                    public string EntitlementID { get; set; }
                    public string TrackingID { get; set; }
                    public TRN TRN { get; set; }
                    public string AppName { get; set; }
                    public string AppVersion { get; set; }
                    public string ChnlCd { get; set; }
                }
            }
        }
        namespace HistoryParams
        {
            namespace Schwab
            {
                public class TRN
                {
                    public int ID { get; set; }
                }

                public class Params
                {
                    public string[] Symbols { get; set; }
                    public int NumBars { get; set; }
                    public SSHistoryParams ClientParams { get; set; }
                }

                public class RootObject
                {
                    public string Action { get; set; }
                    public string SessionId { get; set; }
                    public Params Params { get; set; }
                }

                public class SSHistoryParams
                {
                    public string EntitlementID { get; set; }
                    public string TrackingID { get; set; }
                    public TRN TRN { get; set; }
                    public string AppName { get; set; }
                    public string AppVersion { get; set; }
                    public string ChnlCd { get; set; }
                }
            }
        }
    }
}

namespace LantaNo
{
    namespace Vendors
    {
        namespace Schwab
        {
            public class SSHistoryClass
            {
                public class BAR
                {
                    public string D { get; set; }
                    public string O { get; set; }
                    public string H { get; set; }
                    public string L { get; set; }
                    public string C { get; set; }
                    public string V { get; set; }
                    public string S { get; set; }
                    public string T { get; set; }
                }

                public class RootObject
                {
                    public string S { get; set; }
                    public string I { get; set; }
                    public string TOT { get; set; }
                    public string CUR { get; set; }
                    public string NUMB { get; set; }
                    public List<BAR> BARS { get; set; }
                }
            }
        }
    }
}
#endif
    
namespace LantaNo
{
    using LantaNo.Vendors;

    internal class SSSchwabClass : IVendorInterface, IDisposable
    {
        private string _username = string.Empty;
        private string _password = string.Empty;
        private string _oxSessionId = string.Empty;
        private string _accessToken = string.Empty;
        private string _mqttSessionId = string.Empty;
        private List<string> _chartList = new List<string>();
        private List<string> _symbolList = new List<string>();
        private int _sequence = 0;
        private string _clientId = Guid.NewGuid().ToString();

        private static TimeZoneInfo _tziEastern = SSLibrary.FindTimeZone("Eastern Standard Time");
        private static TimeZoneInfo _tziLocal = TimeZoneInfo.Local;
        private static TimeSpan _easternTimeSpan = _tziEastern.BaseUtcOffset;
        private static TimeSpan _localTimeSpan = _tziLocal.BaseUtcOffset;
        private static double _difference = _easternTimeSpan.TotalSeconds - _localTimeSpan.TotalSeconds;

        private static DateTime _epochDateTime = new DateTime(1970, 1, 1);
        private SSQueue _queueFeed = null;
        private SSQueue _queueSoftware = null;
        private SSStateClass _state = null;

        private List<string> _symbols = new List<string>();
        public SSEnums.Vendors Vendor { get; private set; } = SSEnums.Vendors.Schwab;

        MqttClient _client = null;

        public SSSchwabClass()
        {
            _queueFeed = MainForm.QueueFeed;
            _queueSoftware = MainForm.QueueSoftware;
            _state = new SSStateClass(SSEnums.Vendors.Schwab, _queueFeed);
            _state.Set(SSEnums.ConnectionState.NotReady, "");
            _state.Set(SSEnums.ConnectionState.Ready, "");
        }

        public void Dispose()
        {
        }

        public void Disconnect()
        {
            if (_state.State == SSEnums.ConnectionState.Connecting || _state.State == SSEnums.ConnectionState.Connected)
            {
                _state.Set(SSEnums.ConnectionState.Disconnecting, "");
                _client.Disconnect();
                _state.Set(SSEnums.ConnectionState.Disconnected, "");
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

        private void RemoveExistingFile(string[] AList)
        {
            string feed = SSEnums.Vendors.Schwab.ToString();
            string symbol = SSLibrary.GetValue("Symbol", AList);
            string interval = SSLibrary.GetValue("Interval", AList);

            string filePath = SSLibrary.GetWorkingDirectory() + "\\" + feed + "\\History\\";
            string outFilename = symbol + "." + interval;
            string fileName = filePath + outFilename;

            try
            {
                if (!IsInsideFolder(filePath, fileName))
                {
                    MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Invalid file name: " + outFilename);
                    return;
                }

                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private static bool IsInsideFolder(string AFolder, string AFileName)
        {
            string folder = Path.GetFullPath(AFolder);
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                folder += Path.DirectorySeparatorChar;
            }

            string fullName = Path.GetFullPath(AFileName);
            return fullName.Length > folder.Length && fullName.StartsWith(folder, StringComparison.OrdinalIgnoreCase);
        }

        public void RequestHistory(string[] AList)
        {
            _sequence++;

            RemoveExistingFile(AList);

            try
            {
                string symbol = SSLibrary.GetValue("Symbol", AList);
                string interval = SSLibrary.GetValue("Interval", AList);
                string count = SSLibrary.GetValue("count", AList);
                string start = SSLibrary.GetValue("start", AList);
                string stop = SSLibrary.GetValue("stop", AList);
                string future = SSLibrary.GetValue("future", AList);
                string[] stopParts = stop.Split(' ');
                string[] startParts = start.Split(' ');
                string[] symbols = { symbol };

                if (future == "true")
                {
                    Vendors.Schwab.SSFutureHistoryClass future2 = new Vendors.Schwab.SSFutureHistoryClass(AList);
                    future2.Process();
                }
                else
                {
                    _chartList.Add(symbol + "." + interval);

                    Vendors.HistoryParams.Schwab.SSHistoryParams subParams = new Vendors.HistoryParams.Schwab.SSHistoryParams()
                    {
                        EntitlementID = _clientId,
                        TrackingID = _clientId,
                        TRN = new Vendors.HistoryParams.Schwab.TRN
                        {
                            ID = _sequence
                        },
                        AppName = "DTITRADER",
                        AppVersion = "1.0",
                        ChnlCd = "WC",
                    };

                    Vendors.HistoryParams.Schwab.Params p = new Vendors.HistoryParams.Schwab.Params()
                    {
                        Symbols = symbols,
                        NumBars = Convert.ToInt32(count),
                        ClientParams = subParams
                    };

                    Vendors.HistoryParams.Schwab.RootObject jsonHistory = new Vendors.HistoryParams.Schwab.RootObject()
                    {
                        Action = "Subscribe",
                        SessionId = _mqttSessionId,
                        Params = p
                    };

                    string json = JsonConvert.SerializeObject(jsonHistory);

                    byte[] bytes = Encoding.ASCII.GetBytes(json);
                    _client.Publish("SUB/TMS/" + interval, bytes);
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        public void Save(string[] AList)
        {
            try
            {
                MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Not implemented");
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        public string Status()
        {
            return _state.State == SSEnums.ConnectionState.Connected ? "Connected" : "Disconnected";
        }


        private string GetSymbols()
        {
            string ret = string.Empty;
            foreach (string symbol in _symbols)
            {
                ret += symbol + ",";
            }

            return ret;
        }

        private void AddSymbol(string ASymbol)
        {
            int index = _symbolList.IndexOf(ASymbol);
            if (index < 0)
            {
                _symbolList.Add(ASymbol);
            }
        }
        public void Subscribe(string ASymbol)
        {
            if (_symbolList.IndexOf(ASymbol) >= 0 || _client == null || !_client.IsConnected)
            {
                return;
            }

            _sequence++;

            string[] symbols = { ASymbol };

            Vendors.ClientParams.Schwab.SSClientParams subParams = new Vendors.ClientParams.Schwab.SSClientParams()
            {
                EntitlementID = _clientId,
                TrackingID = _clientId,
                TRN = new Vendors.ClientParams.Schwab.TRN
                {
                    ID = _sequence
                },
                AppName = "DTITRADER",
                AppVersion = "1.0",
                ChnlCd = "WC",
            };

            Vendors.ClientParams.Schwab.Params p = new Vendors.ClientParams.Schwab.Params()
            {
                Symbols = symbols,
                ClientParams = subParams
            };

            Vendors.ClientParams.Schwab.RootObject sub = new Vendors.ClientParams.Schwab.RootObject()
            {
                Action = "Subscribe",
                SessionId = _mqttSessionId,
                Params = p
            };

            string json = JsonConvert.SerializeObject(sub);

            byte[] bytes = Encoding.ASCII.GetBytes(json);

            try
            {
                _client.Publish("SUB/L1/QUOTE", bytes);
                _client.Publish("SUB/L1/TRADE", bytes);
                AddSymbol(ASymbol);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        public void Unsubscribe(string ASymbol)
        {
            try
            {
                MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Not Implemented");
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }


        private void UnsubscribeHistory(Object AData)
        {
            _sequence++;
            try
            {
                Vendors.Schwab.SSHistoryClass.RootObject root = JsonConvert.DeserializeObject<Vendors.Schwab.SSHistoryClass.RootObject>(Convert.ToString(AData));
                string symbol = Convert.ToString(root.S);
                string interval = Convert.ToString(root.I);
                string[] symbols = { symbol };

                _chartList.Add(symbol + "." + interval);

                Vendors.HistoryParams.Schwab.SSHistoryParams subParams = new Vendors.HistoryParams.Schwab.SSHistoryParams()
                {
                    EntitlementID = _clientId,
                    TrackingID = _clientId,
                    TRN = new Vendors.HistoryParams.Schwab.TRN
                    {
                        ID = _sequence
                    },
                    AppName = "DTITRADER",
                    AppVersion = "1.0",
                    ChnlCd = "WC",
                };

                Vendors.HistoryParams.Schwab.Params p = new Vendors.HistoryParams.Schwab.Params()
                {
                    Symbols = symbols,
                    NumBars = 0,
                    ClientParams = subParams
                };

                Vendors.HistoryParams.Schwab.RootObject sub = new Vendors.HistoryParams.Schwab.RootObject()
                {
                    Action = "Unsubscribe",
                    SessionId = _mqttSessionId,
                    Params = p
                };

                string json = JsonConvert.SerializeObject(sub);

                byte[] bytes = Encoding.ASCII.GetBytes(json);
                _client.Publish("SUB/TMS/" + interval, bytes);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        public void TimerUpdate()
        {
        }

        private async Task GetSchwabSessionId()
        {
            HttpClient client = new HttpClient();
            string fields = "?userName=" + HttpUtility.UrlEncode(_username) + "&password=" + HttpUtility.UrlEncode(_password) + "&source=DTIRD";
            Uri uri = new Uri("https://api.streetsmartcentral.com/AuthService/api/Authenticate/Session" + fields);

            MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Start");

            try
            {
                client.Timeout = new TimeSpan(0, 0, 10);
                HttpResponseMessage response = await client.PostAsync(uri, null);
                string htmlContent = await response.Content.ReadAsStringAsync();

                dynamic data = JsonConvert.DeserializeObject(htmlContent);
                _oxSessionId = data.SessionID;
            }
            catch (Exception ex)
            {
                _oxSessionId = string.Empty;
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }

            MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Finished");
        }

        private async Task GetAccessToken()
        {
            HttpClient client = new HttpClient();
            Uri uri = new Uri("https://api.streetsmartcentral.com/tokens/api/token");

            MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Start");

            try
            {
                client.Timeout = new TimeSpan(0, 0, 10);
                client.DefaultRequestHeaders.Add("Identifier", _oxSessionId);
                client.DefaultRequestHeaders.Add("CorrelationId", _clientId);
                client.DefaultRequestHeaders.Add("TokenType", "1");

                HttpResponseMessage response = await client.PostAsync(uri, null);
                string htmlContent = await response.Content.ReadAsStringAsync();

                dynamic data = JsonConvert.DeserializeObject(htmlContent);
                _accessToken = data.access_token;
            }
            catch (Exception ex)
            {
                _accessToken = string.Empty;
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }

            MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Finished");
        }

        private void ConnectToSchwabEquities()
        {
            if (_state.State == SSEnums.ConnectionState.Connecting ||
                _state.State == SSEnums.ConnectionState.Connected)
            {
                return;
            }
            _state.Set(SSEnums.ConnectionState.Connecting, "");

            int port = 443;
            string hostName = "streetsmart-mobile.schwab.com";

            try
            {
                _client = new MqttClient(hostName, port, true, null, null, MqttSslProtocols.TLSv1_2);


                _client.MqttMsgPublishReceived += _client_MqttMsgPublishReceived;
                _client.MqttMsgUnsubscribed += _client_MqttMsgUnsubscribed;
                _client.ConnectionClosed += _client_ConnectionClosed;
                _client.MqttMsgPublished += _client_MqttMsgPublished;
                _client.MqttMsgSubscribed += _client_MqttMsgSubscribed;

                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(6000);
                Task.Run(() =>
                {
                    try
                    {
                        if (_client.Connect(_clientId, _clientId, _accessToken) != MqttMsgConnack.CONN_ACCEPTED)
                        {
                            _state.Set(SSEnums.ConnectionState.Disconnected, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
                        _state.Set(SSEnums.ConnectionState.Disconnected, "");
                    }
                }, cancellationTokenSource.Token);

                MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Connecting");
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }

        private void _client_MqttMsgUnsubscribed(object sender, MqttMsgUnsubscribedEventArgs e)
        {
            MainForm.Log.Error(MethodBase.GetCurrentMethod(), e.ToString());
        }

        private void _client_MqttMsgSubscribed(object sender, MqttMsgSubscribedEventArgs e)
        {
            _state.Set(SSEnums.ConnectionState.Connected, "");
            MainForm.Log.Info(MethodBase.GetCurrentMethod(), e.ToString());
        }

        private void ProcessL1Quote(string ACaller, string ASymbol, dynamic AData)
        {
            SSDataClass level1Data = new SSDataClass();
            level1Data.Feed = SSEnums.Vendors.Schwab.ToString();
            level1Data.Type = SSEnums.DataPacketType.Feed.ToString();

            try
            {
                level1Data.Symbol = ASymbol;

                if (AData.BP != null)
                {
                    level1Data.Bid = AData.BP;
                }

                if (AData.BS != null)
                {
                    level1Data.BidSize = AData.BS;
                }

                if (AData.AP != null)
                {
                    level1Data.Ask = AData.AP;
                }

                if (AData.AS != null)
                {
                    level1Data.AskSize = AData.AS;
                }
            }
            catch(Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
            _queueFeed.Enqueue(level1Data.ToString());
        }


        private DateTime LocalTime(string AEasternTime)
        {
            var parts = AEasternTime.Split(':');
            int hours = SSLibrary.StrToInt(parts[0]);
            int minutes = SSLibrary.StrToInt(parts[1]);
            int seconds = SSLibrary.StrToInt(parts[2]);

            DateTime n = DateTime.Now;

            DateTime d = TimeZoneInfo.ConvertTime(n, _tziLocal, _tziEastern);

            DateTime lt = new DateTime(d.Year, d.Month, d.Day, hours, minutes, seconds);

            return TimeZoneInfo.ConvertTime(lt, _tziEastern, _tziLocal);

        }

        private DateTime LocalTime(string AEasternDate, string AEasternTime)
        {
            if (AEasternTime.Length == 0)
            {
                AEasternTime = "13:00:00";
            }
            var par = AEasternTime.Split(':');
            int hours = SSLibrary.StrToInt(par[0]);
            int minutes = SSLibrary.StrToInt(par[1]);
            int seconds = SSLibrary.StrToInt(par[2]);

            var pard = AEasternDate.Split('-');
            int year = SSLibrary.StrToInt(pard[0]);
            int month = SSLibrary.StrToInt(pard[1]);
            int day = SSLibrary.StrToInt(pard[2]);

            DateTime n = DateTime.Now;

            DateTime d = new DateTime(year, month, day, hours, minutes, seconds);

            return TimeZoneInfo.ConvertTime(d, _tziEastern, _tziLocal);

        }

        private void ProcessL1Trade(string ACaller, string ASymbol, dynamic AData)
        {
            string errorMessage = AData.ERROR;
            if (errorMessage != null)
            {
                MainForm.Log.Error(MethodBase.GetCurrentMethod(), AData.ToString());
                return;
            }

            SSDataClass level1Data = new SSDataClass();
            level1Data.Feed = SSEnums.Vendors.Schwab.ToString();
            level1Data.Type = SSEnums.DataPacketType.Feed.ToString();
            level1Data.Caller = ACaller;
            level1Data.Recap = ACaller == "INBOX";

            try
            {
                string tradeTime = AData.T;
                level1Data.Symbol = ASymbol;

                if (AData.D != null)
                {
                    level1Data.Update(SSEnums.PriceFields.Change, AData.D);
                }

                if (AData.TP != null)
                {
                    level1Data.Last = AData.TP;
                }

                if (AData.TV != null)
                {
                    level1Data.Volume = Convert.ToInt64(AData.TV);
                }

                if (AData.TS != null)
                {
                    level1Data.LastSize = Convert.ToInt64(AData.TS);
                }

                if (AData.HP != null)
                {
                    level1Data.High = AData.HP;

                }

                if (AData.GP != null)
                {
                    level1Data.Low = AData.GP;
                }

                if (AData.OP != null)
                {
                    level1Data.Open = AData.OP;
                }


                if (AData.PCP != null)
                {
                    level1Data.PrevClose = AData.PCP;
                }

                if (tradeTime != null)
                {
                    level1Data.UpdateTime = LocalTime(tradeTime);

                    TimeSpan epochTimeSpan = level1Data.UpdateTime - _epochDateTime;
                    double totalSeconds = epochTimeSpan.TotalSeconds;
                    level1Data.Epoch = (long)totalSeconds;

                }
                else
                {
                    level1Data.UpdateTime = DateTime.Now;
                }

                _queueFeed.Enqueue(level1Data.ToString());
            }
            catch(Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }



        private void ProcessHistory(Object AData)
        {
            if (AData == null)
            {
                return;
            }

            StringBuilder sb = null;
            System.IO.StreamWriter outputFile = null;

            SSHistoryClass historyData = new SSHistoryClass();

            long totalRecords = 0;
            long currentRecord = 0;
            long numberOfRecords = 0;

            try
            {
                Vendors.Schwab.SSHistoryClass.RootObject dataHistory = JsonConvert.DeserializeObject<Vendors.Schwab.SSHistoryClass.RootObject>(Convert.ToString(AData));


                string symbol = Convert.ToString(dataHistory.S);
                string interval = Convert.ToString(dataHistory.I);

                totalRecords = Convert.ToInt64(dataHistory.TOT);
                currentRecord = Convert.ToInt64(dataHistory.CUR);
                numberOfRecords = Convert.ToInt64(dataHistory.NUMB);

                string feed = SSEnums.Vendors.Schwab.ToString();

                string filePath = SSLibrary.GetWorkingDirectory() + "\\" + feed + "\\History\\";
                string outFilename = symbol + "." + interval;
                string fileName = filePath + outFilename;

                if (!IsInsideFolder(filePath, fileName))
                {
                    MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Invalid file name: " + outFilename);
                    return;
                }

                historyData.Feed = feed;
                historyData.Symbol = symbol;
                historyData.Filename = fileName;

                sb = new StringBuilder();

                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                    MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Creating Directory: " + filePath);
                }

                outputFile = new StreamWriter(fileName, true);
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Saving to file: " + fileName);

                IEnumerable<dynamic> bars = dataHistory.BARS;
                foreach (dynamic row in bars)
                {
                    string date = row.D;
                    string time = row.T;
                    if (time == null || time == "")
                    {
                        time = "13:00:00";
                    }

                    DateTime lt = LocalTime(date, time);

                    sb.Append(row.O).Append("|");
                    sb.Append(row.H).Append("|");
                    sb.Append(row.L).Append("|");
                    sb.Append(row.C).Append("|");
                    sb.Append(row.V).Append("|");
                    sb.Append(lt.ToString("yyyy-MM-dd HH:mm:ss")).Append("|");
                    sb.Append(date).Append(" ");
                    sb.Append(time).Append("|");
                    sb.Append("\r\n");
                }
                outputFile.Write(sb.ToString());
            }
            catch (Exception ex)
            {
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), ex.Message);
            }
            finally
            {
                if (outputFile != null)
                {
                    outputFile.Flush();
                    outputFile.Close();
                    outputFile.Dispose();
                    outputFile = null;
                    sb.Clear();
                    sb = null;

                    if (totalRecords == currentRecord)
                    {
                        _queueFeed.Enqueue(historyData.ToString());
                    }
                }
            }
        }

        private string GetSymbol(string ASymbolField)
        {
            string ret = string.Empty;

            try
            {
                var fields = ASymbolField.Split('|');
                ret = fields[1].Trim();
            }
            catch (Exception ex)
            {
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), ex.Message);
            }

            return ret;
        }

        private void _client_MqttMsgPublished(object sender, MqttMsgPublishedEventArgs e)
        {
            MainForm.Log.Info(MethodBase.GetCurrentMethod(), e.ToString());
        }

        private void _client_ConnectionClosed(object sender, EventArgs e)
        {
            _state.Set(SSEnums.ConnectionState.Disconnected, "");
            MainForm.Log.Info(MethodBase.GetCurrentMethod(), e.ToString());
        }

        private void ConnectToSchwabFutures()
        {
        }

        private void SendSessionId()
        {
            SSMessageClass msg = new SSMessageClass();
            msg.Feed = SSEnums.Vendors.Schwab.ToString();
            msg.Type = SSEnums.DataPacketType.Message.ToString();
            msg.Caller = SSEnums.Vendors.Schwab.ToString();
            msg.Header = "SessionId";
            msg.Message = _oxSessionId;
            _queueFeed.Enqueue(msg.ToString());
        }

        public async void Connect(string[] AList)
        {
            _username = SSLibrary.GetValue("username", AList).Trim();
            _password = SSLibrary.GetValue("password", AList).Trim();

            Task t1 = GetSchwabSessionId();
            await t1;

            if (string.IsNullOrEmpty(_oxSessionId))
            {
                MainForm.Log.Error(MethodBase.GetCurrentMethod(), "No session id");
                return;
            }

            Task t2 = GetAccessToken();
            await t2;

            if (string.IsNullOrEmpty(_accessToken))
            {
                MainForm.Log.Error(MethodBase.GetCurrentMethod(), "No access token");
                return;
            }

            ConnectToSchwabEquities();
            ConnectToSchwabFutures();
        }


        private void ProcessInboxTopic(dynamic AData)
        {
            if (AData == null)
            {
                return;
            }

            dynamic result = AData.Result;

            if (result == null)
            {
                string topicPath = AData.TOPIC;

                if (topicPath != null)
                {
                    string[] topic = topicPath.Split('/');

                    if (topic.Length < 7)
                    {
                        return;
                    }

                    string prefix = topic[0];
                    string topicType = topic[1];
                    string symbol = GetSymbol(topic[6]);

                    if (prefix == "L1")
                    {
                        if (topicType == "QUOTE")
                        {
                            ProcessL1Quote("INBOX", symbol, AData);
                        }

                        if (topicType == "TRADE")
                        {
                            ProcessL1Trade("INBOX", symbol, AData);
                        }
                    }
                    else if (prefix == "TMS")
                    {
                        ProcessHistory(AData);
                        UnsubscribeHistory(AData);
                    }
                }
            }
            else
            {
                if (result == "Ok")
                {
                    _mqttSessionId = AData.SessionId.ToString();
                    _state.Set(SSEnums.ConnectionState.Connected, "");
                    SendSessionId();
                }
            }
        }

        private void ProcessL1Topic(string[] ATopic, dynamic AData)
        {
            if (ATopic.Length < 7)
            {
                return;
            }

            string rawType = ATopic[1];
            string symbol = GetSymbol(ATopic[6]);

            switch (rawType)
            {
                case "QUOTE":
                    ProcessL1Quote("TOPIC", symbol, AData);
                    break;

                case "TRADE":
                    ProcessL1Trade("TOPIC", symbol, AData); 
                    break;

                default:
                    break;
            }
        }

        private void ProcessTMSTopic(string[] ATopic)
        {
        }

        private void _client_MqttMsgPublishReceived(object sender, MqttMsgPublishEventArgs e)
        {
            try
            {
                string topic = e.Topic;
                string message = Encoding.Default.GetString(e.Message);

                dynamic data = JsonConvert.DeserializeObject(message);

                string[] parts = e.Topic.Split('/');

                if (parts.Count() > 0)
                {
                    string topicType = parts[0];

                    switch (topicType)
                    {
                        case "L1":
                            ProcessL1Topic(parts, data);
                            break;

                        case "TMS":
                            ProcessTMSTopic(parts);
                            break;

                        case "INBOX":
                            ProcessInboxTopic(data);
                            break;

                        default:
                            MainForm.Log.Info(MethodBase.GetCurrentMethod(), message);
                            break;
                    }
                }

            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex);
            }
        }
    }
}
