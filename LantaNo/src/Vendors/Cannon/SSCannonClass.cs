/*
 * Connects to a market-data server over MQTT on a TLS WebSocket, sends JSON requests on a
 * per-session server topic and receives JSON replies on a matching client topic. Connect builds
 * credentials from a key/value list and starts a managed client. The MQTT event handlers keep
 * State in step with the link and set a 30-second reconnect deadline, which TimerUpdate checks to
 * call Connect again. Each incoming message goes to ProcessPayload, which dispatches on its
 * MESSAGE field. Quotes, trades, heartbeats and echoed requests become SSDataClass strings on
 * MainForm.QueueFeed, while symbol-finder and indicator replies go to TableWorker and
 * HistoryManager. Subscribe remembers symbols so they can be replayed after the link comes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using GarvaNor;
using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Protocol;
using System.Threading;
using MQTTnet.Extensions.ManagedClient;
using LantaNo.Vendors.Cannon.FindSymbols;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using LantaNo.Vendors.Cannon.TradeableSymbols;
using LantaNo.Vendors.Cannon.History;
using LantaNo.Vendors.Cannon.History.Request;
using LantaNo.Vendors.Cannon.History.Response;
using static LantaNo.SSEnums;
using LantaNo.Vendors.Cannon.QuoteSubscribe;

namespace LantaNo.Vendors.Cannon
{
    /// <summary>
    /// Most methods wrap their whole body in try/catch and log through MainForm.Log, so callers see
    /// no exceptions and failures show up only in the log and in State.
    /// </summary>
    public class SSCannonClass: IVendorInterface, IDisposable
    {
        /// <summary>
        /// Replaced on every Connect and set to null by ResetClient, which is why many methods
        /// check it for null before use.
        /// </summary>
        private IManagedMqttClient Client { get; set; }
        /// <summary>
        /// PublishMessage queues outgoing requests on this topic: "SERVER/" plus the per-connection
        /// unique id.
        /// </summary>
        private string ServerTopic { get; set; }
        /// <summary>
        /// SubscribeClient listens on this topic for replies; it has the same unique-id suffix as
        /// ServerTopic, so each Connect gets a fresh pair.
        /// </summary>
        private string ClientTopic { get; set; }
        /// <summary>
        /// Symbol table named "&lt;Vendor&gt;Symbols"; it maps caller symbols to epics and back,
        /// and tracks symbols still waiting for a find result.
        /// </summary>
        private TableWorker Worker { get; set; }
        /// <summary>
        /// Built with the same Worker instance; it owns the history charts created by
        /// SubscribeHistory and filled from indicator replies.
        /// </summary>
        private HistoryManager ChartManager { get; set; }
        /// <summary>
        /// Copy of the list from the last Connect, which ProcessReconnect reuses; null until
        /// Connect has run once.
        /// </summary>
        private List<string> ConnectionParams { get; set; }
        /// <summary>
        /// Filled by Connect; its uniqueID is the MQTT client id, and RequestTradeableSymbols reads
        /// account from it.
        /// </summary>
        private CannonCredentials Credentials { get; set; }
        /// <summary>
        /// Counts each quote entry and each non-cancelled trade that is queued; Status shows it.
        /// </summary>
        private int PacketCount { get; set; } = 0;
        /// <summary>
        /// Three counters shown by Status: [0] trades with a NaN price plus exceptions in
        /// ProcessTrades, [1] market-data messages with neither QUOTES nor TRADES or that failed to
        /// parse, [2] trades whose packet reports Errors above zero.
        /// </summary>
        private int[] ErrorCount { get; set; } = new int[3];
        /// <summary>
        /// Next reconnect deadline; DateTime.MaxValue means no reconnect is scheduled and hides the
        /// countdown in Status.
        /// </summary>
        private DateTime ReconnectTime { get; set; } = DateTime.MaxValue;
        CancellationTokenSource CTS = new CancellationTokenSource(6000);
        /// <summary>
        /// Symbols passed to Subscribe, kept without duplicates and replayed by Resubscribe;
        /// Unsubscribe does not remove entries.
        /// </summary>
        private List<string> SubscribedEnsignSymbols { get; set; } = new List<string>();
        public SSEnums.Vendors Vendor { get; private set; } = SSEnums.Vendors.None;
        /// <summary>
        /// Connection state read by callers; Connect, Disconnect and the MQTT event handlers move
        /// it between Connecting, Connected, Disconnecting, Disconnected and ConnectionFailed.
        /// </summary>
        public SSStateClass State { get; private set; } = null;
        /// <summary>
        /// Overwritten with each trade, so it holds only the last sequence number seen.
        /// </summary>
        private int SequenceNumber { get; set; } = 0;

        //Public
        public SSCannonClass(SSEnums.Vendors AVendor)
        {
            try
            {
                // State moves from NotReady to Ready only if both Worker and ChartManager were
                // built. An exception leaves it NotReady, or leaves State null if SSStateClass
                // itself threw.
                Vendor = AVendor;
                State = new SSStateClass(Vendor);
                State.Set(ConnectionState.NotReady);
                Worker = new TableWorker($"{Vendor}Symbols");
                ChartManager = new HistoryManager(Worker);
                State.Set(ConnectionState.Ready);

            }
            catch (Exception E)
            {
                // A constructor error is only logged, and the caller gets an object whose State
                // shows how far setup got.
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }

        }

        /// <summary>
        /// Disconnect starts the stop, then ResetClient detaches the handlers and disposes the
        /// client object.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Disconnect();
                ResetClient();
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        private void DisableReconnectTime()
        {
            try
            {
                // With MaxValue, the comparison in ProcessReconnect can never be true, so no
                // reconnect fires until a handler sets a new deadline.
                ReconnectTime = DateTime.MaxValue;
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        private void ResetReconnectTime()
        {
            try
            {
                // Uses local time, the same clock that ProcessReconnect and Status compare
                // against.
                ReconnectTime = DateTime.Now.AddSeconds(30);
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        private void ProcessReconnect()
        {
            try
            {
                // Fires only once the deadline has passed: a failure at time t sets t+30s, and the
                // first TimerUpdate after that calls Connect.
                if (DateTime.Now.CompareTo(ReconnectTime) > 0)
                {
                    // The deadline moves forward before Connect, so an attempt that fails without
                    // raising an event still gets another try 30 seconds later instead of on every
                    // tick.
                    ResetReconnectTime();
                    Connect(ConnectionParams.ToArray());
                }

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }



        /// <summary>
        /// Returns at its first await, as async void. The result arrives later through
        /// Client_ConnectedAsync or Client_ConnectingFailedAsync and shows up in State.
        /// </summary>
        public async void Connect(string[] AList)
        {
            try
            {
                // Only Connecting and Connected block a new start; Ready, Disconnected,
                // ConnectionFailed and the other states go ahead and build a new client.
                if ((State.State == ConnectionState.Connecting) || (State.State == ConnectionState.Connected))
                {
                    MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Already connected.");
                    return;
                }

                // Kept so ProcessReconnect can repeat the same connection without the caller.
                ConnectionParams = new List<string>(AList);

                // The client id and topic suffix are the username plus a new GUID. Username "abc"
                // gives SERVER/abc_<guid> and CLIENT/abc_<guid>, different on each call.
                Guid uniqueID = Guid.NewGuid();

                var factory = new MqttFactory();
                var portStr = SSLibrary.GetValue("port", AList);
                var uniqueId = $"{SSLibrary.GetValue("username", AList)}_{uniqueID}";
                ServerTopic = "SERVER/" + uniqueId;
                ClientTopic = "CLIENT/" + uniqueId;
                // State becomes Connecting before the client exists, so the state-change handler's
                // Connecting branch turns the first live link into Connected.
                State.Set(ConnectionState.Connecting);
                Credentials = null;
                if (Credentials == null)
                {
                    // The credential object is later serialized to JSON; NullValueHandling.Ignore
                    // in the serializer drops any null fields, so they do not appear at all.
                    Credentials = new CannonCredentials()
                    {
                        port = 443,
                        uniqueID = uniqueId,
                        host = SSLibrary.GetValue("hosturl", AList),
                        account = SSLibrary.GetValue("account", AList),
                        username = SSLibrary.GetValue("username", AList),
                        password = SSLibrary.GetValue("password", AList),
                        operatorID = SSLibrary.GetValue("operatorID", AList),
                        operatorPassword = SSLibrary.GetValue("operatorPassword", AList)

                    };
                }
                else
                {
                    Credentials.uniqueID = uniqueId;
                }

                // Host plus the fixed port 443 set in Credentials, used as the WebSocket server
                // address.
                var url = $"{Credentials.host}:{Credentials.port}";
                var payload = JsonConvert.SerializeObject(Credentials, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });

                // The whole credential JSON string goes into WithCredentials as its only argument.
                // A clean session means the broker keeps no subscriptions across connections, so
                // the reply topic must be subscribed again after each connect.
                var options = new MqttClientOptionsBuilder()
                             .WithWebSocketServer(url)
                             .WithClientId(Credentials.uniqueID)
                             .WithCredentials(payload)
                             .WithCleanSession(true)
                             .WithTls()
                             .Build();

                // The old client is torn down first so its handlers cannot fire for the new
                // session.
                if (Client != null)
                {
                    ResetClient();
                }
                Client = factory.CreateManagedMqttClient();
                // Handlers are attached before StartAsync so early events are not missed;
                // ResetClient removes the same handlers.
                Client.ConnectedAsync += Client_ConnectedAsync;
                Client.ConnectingFailedAsync += Client_ConnectingFailedAsync;
                Client.ConnectionStateChangedAsync += Client_ConnectionStateChangedAsync;
                Client.ApplicationMessageReceivedAsync += Client_ApplicationMessageReceivedAsync;
                Client.ApplicationMessageProcessedAsync += Client_ApplicationMessageProcessedAsync;
                // The managed client connects in the background, so this await does not wait for
                // the link itself.
                await Client.StartAsync(
                    new ManagedMqttClientOptions { ClientOptions = options });

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        /// <summary>
        /// Subscribes to the per-session reply topic at QoS 2 (exactly once); Client_ConnectedAsync
        /// calls it on every connect.
        /// </summary>
        private async Task SubscribeClient()
        {
            try
            {
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), Credentials.uniqueID);
                await Client.SubscribeAsync(ClientTopic, MqttQualityOfServiceLevel.ExactlyOnce);
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        /// <summary>
        /// Routing ignores the topic; ProcessPayload decides what to do from the MESSAGE field of
        /// the JSON text.
        /// </summary>
        private Task Client_ApplicationMessageReceivedAsync(MqttApplicationMessageReceivedEventArgs arg)
        {
            try
            {
                string topic = arg.ApplicationMessage.Topic;
                string payload = arg.ApplicationMessage.ConvertPayloadToString();
                ProcessPayload(payload);

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
            // All handling runs synchronously inside this handler before the completed task is
            // returned.
            return Task.CompletedTask;
        }

        /// <summary>
        /// This will send message to the Log.
        /// </summary>
        /// <param name="APayload"></param>
        private void ProcessApplicationMessageProcessedAsync(string APayload)
        {
            try
            {
                // Builds a Log-type packet and queues its string form on MainForm.QueueFeed. That
                // is the same queue used for quotes and trades, so consumers tell packets apart by
                // Type.
                SSDataClass fd = new SSDataClass();
                fd.Feed = Vendor.ToString();
                fd.Type = DataPacketType.Log.ToString();
                fd.Caller = "Yet to be determined";
                fd.Message = APayload;
                fd.Recap = false;
                MainForm.QueueFeed.Enqueue(fd.ToString());


            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        /// <summary>
        /// The managed client raises this after it has handled a message queued with EnqueueAsync.
        /// The inner ApplicationMessage unwraps the managed wrapper, so each outgoing request is
        /// echoed to the log and to the feed queue.
        /// </summary>
        private Task Client_ApplicationMessageProcessedAsync(ApplicationMessageProcessedEventArgs arg)
        {
            try
            {

                string topic = arg.ApplicationMessage.ApplicationMessage.Topic;
                string payload = arg.ApplicationMessage.ApplicationMessage.ConvertPayloadToString();
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), $"Topic: {topic}   Payload: {payload}");
                ProcessApplicationMessageProcessedAsync(payload);

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Subscribe's IndexOf check finds each symbol already present, so nothing is added during
        /// the loop and the enumeration stays valid.
        /// </summary>
        private void Resubscribe()
        {
            try
            {
                foreach (string symbol in SubscribedEnsignSymbols)
                {
                    Subscribe(symbol);

                }

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        /// <summary>
        /// Maps the client's IsConnected onto State according to the current State; any branch that
        /// reaches Connected or Disconnected clears the reconnect deadline.
        /// </summary>
        private Task Client_ConnectionStateChangedAsync(EventArgs arg)
        {
            try
            {

                // A null client means ResetClient has already run, so the link counts as down.
                if (Client == null)
                {
                    State.Set(ConnectionState.Disconnected);
                }
                else if ((State.State == ConnectionState.Connecting) || (State.State == ConnectionState.Reconnecting))
                {
                    // The link that Connect started is now up.
                    if (Client.IsConnected)
                    {
                        DisableReconnectTime();
                        State.Set(ConnectionState.Connected);
                    }
                }
                else if (State.State == ConnectionState.Disconnecting)
                {
                    // The stop requested by Disconnect has finished, so the disconnect is complete
                    // and no reconnect is scheduled.
                    if (!Client.IsConnected)
                    {
                        DisableReconnectTime();
                        State.Set(ConnectionState.Disconnected);
                    }
                }
                else if (State.State == ConnectionState.UnexpectedDisconnect)
                {
                    // An unexpected drop only schedules a retry 30 seconds out and leaves State
                    // unchanged.
                    if (!Client.IsConnected)
                        ResetReconnectTime();
                }
                else
                {
                    // Reached from settled states such as Connected, Disconnected or
                    // ConnectionFailed. A link seen up here also replays the symbol subscriptions,
                    // which the clean session discarded.
                    if (Client.IsConnected)
                    {
                        DisableReconnectTime();
                        State.Set(ConnectionState.Connected);
                        if (SubscribedEnsignSymbols.Count > 0)
                        {
                            Resubscribe();
                        }
                    }
                    else
                    {
                        // A drop in a settled state schedules a full Connect in 30 seconds.
                        ResetReconnectTime();
                    }
                }

                // Charts are reset whenever the client reports it is not connected, whichever
                // branch ran above.
                if(!Client.IsConnected)
                    ChartManager.ResetCharts();
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), State.State.ToString());
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Logs the drop and tears down the client through ResetClient.
        /// </summary>
        private Task Client_DisconnectedAsync(MqttClientDisconnectedEventArgs arg)
        {
            try
            {
                MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Disconnected");
                ResetClient();
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
            return Task.CompletedTask;
        }

        private Task Client_ConnectingFailedAsync(ConnectingFailedEventArgs arg)
        {
            try
            {
                // The failure text is stored with the state so callers can display it.
                State.Set(ConnectionState.ConnectionFailed,arg.Exception.Message);
                MainForm.Log.Error(MethodInfo.GetCurrentMethod(), arg.Exception.Message);
                ResetReconnectTime();
                MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Connection Failed");
                // Disposing the client stops the managed client's own retries. The next attempt
                // comes from ProcessReconnect, and the Connect guard lets it through because State
                // is ConnectionFailed.
                ResetClient();
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Detaches every handler before Dispose so a disposed client cannot call back into this
        /// object. A second call only logs, because Client is null by then.
        /// </summary>
        private void ResetClient()
        {
            try
            {
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Resetting Client");
                if (Client == null)
                {
                    MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Client is null. Nothing to reset");
                    return;
                }
                Client.ConnectedAsync -= Client_ConnectedAsync;
                Client.DisconnectedAsync -= Client_DisconnectedAsync;
                Client.ConnectingFailedAsync -= Client_ConnectingFailedAsync;
                Client.ConnectionStateChangedAsync -= Client_ConnectionStateChangedAsync;
                Client.ApplicationMessageReceivedAsync -= Client_ApplicationMessageReceivedAsync;
                Client.ApplicationMessageProcessedAsync -= Client_ApplicationMessageProcessedAsync;
                Client.Dispose();
                Client = null;
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Done");
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

     
        /// <summary>
        /// Serializes any request object compactly with null fields left out and queues it on
        /// ServerTopic at QoS 2. When offline it only logs and drops the request, and nothing
        /// retries it apart from Resubscribe.
        /// </summary>
        private async Task PublishMessage(object AMessage)
        {
            try
            {
                if ((Client == null) || (!Client.IsConnected))
                {
                    MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Client not connected or ready");
                    return;
                }
                string jsonString = JsonConvert.SerializeObject(AMessage, Formatting.None, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), $"{ServerTopic}");
                // The message goes into the managed client's queue and is reported later through
                // Client_ApplicationMessageProcessedAsync.
                await Client.EnqueueAsync(ServerTopic, jsonString, MqttQualityOfServiceLevel.ExactlyOnce);
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        private async Task RequestTradeableSymbols()
        {
            try
            {
                // Credentials exists only after Connect has run.
                if (Credentials == null)
                {
                    MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Credentials is null");
                    return;
                }
                // Built from the constant 100 and the account given to Connect.
                TradeableSymbolsRequest request = new TradeableSymbolsRequest(100, Credentials.account);
                await PublishMessage(request);

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

		/// <summary>
		/// Runs on each successful connection and subscribes the reply topic again. SubscribeClient
		/// is not awaited, so this returns first and any subscribe error is logged inside
		/// SubscribeClient.
		/// </summary>
		private Task Client_ConnectedAsync(MqttClientConnectedEventArgs arg)
		{
		    try
		    {
                State.Set(ConnectionState.Connected);
                DisableReconnectTime();
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Connected");
                SubscribeClient();
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
            return Task.CompletedTask;

        }

        /// <summary>
        /// Awaitable stop that also disposes the client and ends in Disconnected; it does nothing
        /// unless State is Connecting or Connected.
        /// </summary>
        private async Task DisconectAsync()
        {
            try
            {
                MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Disconnecting Async");
                if (Client == null)
                {
                    MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Not Connected");
                    return;
                }
                if ((State.State != ConnectionState.Connecting) && (State.State != ConnectionState.Connected))
                {
                    MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Not Connected");
                    return;
                }

                State.Set(ConnectionState.Disconnecting);
                // true requests a clean MQTT disconnect before the managed client stops.
                await Client.StopAsync(true);
                ResetClient();

                MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Done");
                State.Set(ConnectionState.Disconnected);


            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }

        }

        /// <summary>
        /// Fire-and-forget stop that leaves the client object in place. Reaching Disconnected and
        /// clearing ReconnectTime is left to the Disconnecting branch of the state-change handler.
        /// </summary>
        public async void Disconnect()
        {
            try
            {
                // With no client or no live link, only State changes.
                if ((Client == null) || (!Client.IsConnected))
                {
					State.Set(ConnectionState.Disconnected);
                    return;
                }
				State.Set(ConnectionState.Disconnecting);
                await Client.StopAsync(true);

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }

        }

        public void Free()
        {
            try
            {
                MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Not implemented yet.");
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }

        }

        public void GetQuotes()
        {
            try
            {
                MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Not implemented yet.");
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        public void Login(string[] AList)
        {
            try
            {
                MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Not implemented yet.");
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        public void LogIt(String ASender, String AMessage)
        {
            try
            {
                MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Not implemented yet.");
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        /// <summary>
        /// Maps interval codes ignoring case and surrounding spaces: "d" or " D " gives
        /// "BarType.Day", and "1" gives "BarType.MINUTE". Any other code gives null, as does a null
        /// input, whose exception is caught.
        /// </summary>
        private string GetCannonIntervalFromEnsignInterval(string AEnsignInterval)
        {
            string ret = null;
            try
            {
                switch (AEnsignInterval.ToUpper().Trim())
                {
                    case "D": // Daily
                        ret = "BarType.Day";
                        break;
                    case "1": // 1 Minute
                        ret = "BarType.MINUTE";
                        break;

                }
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
            return ret;
        }

        /// <summary>
        /// Requests bar history for one epic and interval at most once per symbol/interval pair; a
        /// chart found by FindChart means a request is already registered.
        /// </summary>
        private void SubscribeHistory(string AEnsignSymbol, string AEpic, string AInterval)
        {
            try
            {
                if (AEpic == null)
                    return;
                string IBInterval = GetCannonIntervalFromEnsignInterval(AInterval);
                Chart chart = ChartManager.FindChart(AEnsignSymbol, IBInterval);
                if (chart != null)
                    return;

                // The label T1 ties this subscription to the indicator expression that defines T1
                // below; MAX_BARS and the bar-count argument both use 22000.
                LantaNo.Vendors.Cannon.History.Request.SUBSCRIPTION sub = new LantaNo.Vendors.Cannon.History.Request.SUBSCRIPTION { IND_LABEL = "T1", WANTS_PROVISIONAL = false, MAX_BARS = 22000 };
                HistoryRequest request = new HistoryRequest();
                // For epic "X:Y" and interval "1" the expression is: T1 = TradeBars('X:Y', 1,
                // BarType.MINUTE, 22000).
                request.INDICATORS.Add($"T1 = TradeBars('{AEpic}', 1, {IBInterval}, 22000)");
                request.SUBSCRIPTIONS.Add(sub);

                // The chart is registered under the request's MID before publishing, so it exists
                // before any reply arrives.
                ChartManager.AddChart(request.MID, AEpic, IBInterval, AEnsignSymbol, AInterval);
                PublishMessage(request);
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        /// <summary>
        /// Sends bars that are already loaded and requests nothing itself; it acts only when the
        /// chart exists and is Ready, and otherwise returns silently.
        /// </summary>
        public void RequestHistory(string[] AList)
        {
            try
            {
                string symbol = SSLibrary.GetValue("symbol", AList);
                string epic = Worker.GetEpicFromTable(symbol);
                if (epic == null)
                    return;
                string interval = SSLibrary.GetValue("interval", AList);
                string IBInterval = GetCannonIntervalFromEnsignInterval(interval);
                Chart chart = ChartManager.FindChart(symbol, IBInterval);
                string sBarCount = SSLibrary.GetValue("count", AList);
                // StrToInt is given 300 as its fallback, and the check below also turns zero or
                // negative counts into 300, so "0" or "-5" send 300 bars.
                int barCount = SSLibrary.StrToInt(sBarCount, 300);
                if (barCount <= 0)
                    barCount = 300;
                if (chart != null && chart.Ready)
                {
                    chart.SendToEnsign(Vendor,barCount);
                }
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        public void Save(string[] AList)
        {
            try
            {
                MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Not implemented yet.");
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        /// <summary>
        /// Example result: "Connected: True   Packets: 12,345   Errors: 0   2   0  --  Reconnect
        /// attemp in: 17 seconds"; with no client it is just the state name.
        /// </summary>
        public string Status()
        {
            string ret = string.Empty;
            try
            {
                if (Client == null)
                {
                    ret = $"{State.State}";

                }
                else
                {
                    // The #,##0 format adds group separators according to the current culture.
                    ret = $"{State.State}: {Client.IsConnected}   Packets: {PacketCount:#,##0}   Errors: {ErrorCount[0]:#,##0}   {ErrorCount[1]:#,##0}   {ErrorCount[2]:#,##0}";

                }
                if (ReconnectTime.CompareTo(DateTime.MaxValue) < 0)
                {
                    var diff = ReconnectTime - DateTime.Now;
                    // Math.Abs makes an overdue deadline, not yet handled by TimerUpdate, show the
                    // seconds past it as a positive number.
                    var secondsRemaining = Math.Abs((int)diff.TotalSeconds);
                    ret = $"{ret}  --  Reconnect attemp in: {secondsRemaining} seconds";

                }

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
            return ret;
        }

        private string GetCannonSymbol(string AEnsignSymbol)
        {
            string ret = String.Empty;
            try
            {


            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
            return ret;
        }

        /// <summary>
        /// Symbols shorter than 4 characters are not searched. This method has no try/catch, so a
        /// null symbol throws to the caller, where Subscribe's handler logs it.
        /// </summary>
        private void FindSymbolRequest(string AEnsignSymbol)
        {
            if (AEnsignSymbol.Length < 4)
            {
                return;
            }
            // The search uses the Worker's translated symbol, not the caller's symbol as given.
            string symbol = Worker.GetCannonSymbolFromEnsignSymbol(AEnsignSymbol);
            FindSymbolsRequest request = new FindSymbolsRequest(symbol);
            PublishMessage(request);
        }

        /// <summary>
        /// Null or blank epics are ignored; otherwise a quote subscription is published without
        /// awaiting it.
        /// </summary>
        private void SubscribeQuotes(string AEpic)
        {
            try
            {
                if ((AEpic == null) || (AEpic.Trim() == ""))
                {
                    return;
                }

                LantaNo.Vendors.Cannon.QuoteSubscribe.QuotesSubscribeRequest request = new LantaNo.Vendors.Cannon.QuoteSubscribe.QuotesSubscribeRequest(AEpic);
                PublishMessage(request);


            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        /// <summary>
        /// Same guard as SubscribeQuotes; the trade subscription is published without awaiting it.
        /// </summary>
        private void SubscribeTrades(string AEpic)
        {
            try
            {
                if ((AEpic == null) || (AEpic.Trim() == ""))
                {
                    return;
                }
                TradeSubscribeRequest request = new TradeSubscribeRequest(AEpic);
                string debug = JsonConvert.SerializeObject(request, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });
                PublishMessage(request);


            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }




        /// <summary>
        /// With a known epic it subscribes quotes, trades, and 1-minute and daily history at once.
        /// With an unknown epic it marks the symbol pending in Worker and sends a find request, and
        /// ProcessSymbolFinderReply finishes the subscription when the reply arrives.
        /// </summary>
        public void Subscribe(string ASymbol)
        {
            try
            {
                // IndexOf uses default string equality, so the duplicate check is case-sensitive.
                if (SubscribedEnsignSymbols.IndexOf(ASymbol) < 0)
                {
                    SubscribedEnsignSymbols.Add(ASymbol);
                }
                string StockSymbol = ASymbol;
                string epic = Worker.GetEpicFromTable(StockSymbol);
                if (epic != null)
                {
                    //We already know the epic.  So no need to run a find request
                    SubscribeQuotes(epic);
                    SubscribeTrades(epic);
                    SubscribeHistory(ASymbol, epic, "1");
                    SubscribeHistory(ASymbol, epic, "D");
                }
                else
                {
                    Worker.AddSymbolAndWaitForFindResults(StockSymbol);
                    FindSymbolRequest(StockSymbol);

                }
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        /// <summary>
        /// Only the quote stream is cancelled, and only when the epic is known; trade and history
        /// subscriptions and the remembered symbol remain.
        /// </summary>
        public void Unsubscribe(string ASymbol)
        {
            try
            {

                string StockSymbol = ASymbol;
                string epic = Worker.GetEpicFromTable(StockSymbol);
                if (epic != null)
                {
                    QuotesUnsubscribeRequest request = new QuotesUnsubscribeRequest(epic);
                    PublishMessage(request);
                }
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        /// <summary>
        /// Reconnect timing is only as fine as how often the host calls this.
        /// </summary>
        public void TimerUpdate()
        {
            try
            {
                ProcessReconnect();
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }




        
        private void ProcessHeartbeat(string APayload)
        {
            try
            {
                // The raw heartbeat JSON is forwarded unchanged as a Heartbeat packet.
                SSDataClass fd = new SSDataClass();
                fd.Feed = Vendor.ToString();
                fd.Type = DataPacketType.Heartbeat.ToString();
                fd.Caller = "Yet to be determined";
                fd.Message = APayload;
                fd.Recap = false;
                MainForm.QueueFeed.Enqueue(fd.ToString());

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        private void ProcessServerReady(string APayload)
        {
            try
            {
                // Server-ready messages are also queued with the Heartbeat type, so consumers
                // cannot tell them apart by Type.
                SSDataClass fd = new SSDataClass();
                fd.Feed = Vendor.ToString();
                fd.Type = DataPacketType.Heartbeat.ToString();
                fd.Caller = "Yet to be determined";
                fd.Recap = false;
                fd.Message = APayload;
                MainForm.QueueFeed.Enqueue(fd.ToString());

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        private void ProcessTradeableSymbols(string APayload)
        {
            try
            {
                MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Not implemented yet");
                TradeableSymbolsResponse response = JsonConvert.DeserializeObject<TradeableSymbolsResponse>(APayload, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });
                foreach (var item in response.SYMS)
                {
                    string[] symbol = item.Split(':');
                    string exchange = symbol[0];
                    string stock = symbol[1];
                    string epic = SSLibrary.DeleteFromString('.', stock);


                }

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        private void ProcessSecurityDefinitionsReply(string APayload)
        {
            try
            {
                MainForm.Log.Error(MethodInfo.GetCurrentMethod(), "Not implemented yet");

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        /// <summary>
        /// Walks the search results until Worker accepts one. The accepted result's EXCHANGE:SYMBOL
        /// is used as the epic for quotes, trades and both histories, and break stops the search so
        /// one reply subscribes at most one match.
        /// </summary>
        private void ProcessSymbolFinderReply(string APayload)
        {
            try
            {
                FindSymbolsResponse response = JsonConvert.DeserializeObject<FindSymbolsResponse>(APayload, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });
                foreach (var symbolInfo in response.SEARCH_RESULTS.SYMBOL_INFOS)
                {
                    bool wasFound = Worker.ProcessFindResponse(symbolInfo);
                    if (wasFound)
                    {
                        // EXCHANGE "X" and SYMBOL "Y" give the epic "X:Y", the same form used in
                        // the quote and trade subscription requests.
                        string ep = $"{symbolInfo.EXCHANGE}:{symbolInfo.SYMBOL}";
                        SubscribeQuotes(ep);
                        SubscribeTrades(ep);
                        // The caller symbol is looked up again from the epic rather than taken
                        // from the reply, so history is filed under the caller's own symbol.
                        string ensignSymbol = Worker.GetEnsignSymbolFromEpic(ep);
                        SubscribeHistory(ensignSymbol, ep, "1");
                        SubscribeHistory(ensignSymbol, ep, "D");
                        break;

                    }

                }

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        private void ProcessSubscribeQuotesReply(string APayload)
        {
            try
            {
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), APayload);

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        private void ProcessSubscribeTradesReply(string APayload)
        {
            try
            {
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), APayload);

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }



        /// <summary>
        /// ChartManager receives the deserialized reply and handles matching it to a chart.
        /// </summary>
        private void ProcessIndicatorsSubscribeReply(string APayload)
        {
            try
            {
                IndicatorsSubscribeReply response = JsonConvert.DeserializeObject<IndicatorsSubscribeReply>(APayload, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });
                ChartManager.ProcessIndicatorsSubscribeReply(response);

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        private void ProcessIndicatorsUpdate(string APayload)
        {
            try
            {
                // On a dynamic JObject a missing property reads as null, so the INDICATORS check
                // below is a presence test.
                dynamic response = JObject.Parse(APayload);
                var indicator = response.INDICATORS;
                var sub = response.SUBSCRIPTIONS;

                // Only messages carrying INDICATORS are forwarded; a message with only
                // SUBSCRIPTIONS is dropped here.
                if (indicator != null)
                {
                    IndicatorsUpdateResponse resp = JsonConvert.DeserializeObject<IndicatorsUpdateResponse>(APayload, new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    });
                    ChartManager.ProcessIndicatorsUpdate(Vendor,resp);
                }

            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }



        /// <summary>
        /// Each quote entry becomes one Feed packet with prices parsed from strings, and the
        /// exchange symbol is mapped back to the caller symbol.
        /// </summary>
        private void ProcessQuotes(string AMarketData)
        {
            try
            {

                QuoteDataResponse response = JsonConvert.DeserializeObject<QuoteDataResponse>(AMarketData, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });
                // The loop sits inside the try, so one bad entry ends processing of the rest of
                // the message.
                foreach (var quote in response.QUOTES)
                {
                    PacketCount++;
                    SSDataClass fd = new SSDataClass();
                    fd.Feed = Vendor.ToString();
                    fd.Type = DataPacketType.Feed.ToString();
                    fd.Caller = "ProcessQuotes";
                    fd.Recap = false;
                    fd.Symbol = Worker.GetEnsignSymbolFromEpic(quote.EXCH_SYM);
                    fd.Bid = SSLibrary.StrToDouble(quote.BID);
                    fd.Ask = SSLibrary.StrToDouble(quote.ASK);
                    fd.BidSize = quote.BID_SIZE;
                    fd.AskSize = quote.ASK_SIZE;
                    fd.Low = SSLibrary.StrToDouble(quote.LOW);
                    fd.Open = SSLibrary.StrToDouble(quote.OPEN);
                    fd.High = SSLibrary.StrToDouble(quote.HIGH);
                    fd.Volume = quote.TOTAL_VOLUME;
                    fd.NetChange = SSLibrary.StrToDouble(quote.CHANGE);
                    fd.OpenInterest = Convert.ToDouble(quote.OPEN_INTEREST);
                    MainForm.QueueFeed.Enqueue(fd.ToString());

                }
            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
                // The raw message is logged after the exception so the input that failed can be
                // reproduced.
                MainForm.Log.Error(MethodInfo.GetCurrentMethod(), AMarketData, "Data That Caused Exception");
            }
        }

        private void ProcessTrades(string AMarketData)
        {
            try
            {

                TradeDataResponse response = JsonConvert.DeserializeObject<TradeDataResponse>(AMarketData, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                });
                foreach (var trade in response.TRADES)
                {
                    // Cancelled trades are skipped entirely, so they are neither queued nor
                    // counted in PacketCount.
                    if (trade.CANCELED)
                    {
                        continue; // I assum this means it doesn't count.


                    }
                    PacketCount++;
                    SSDataClass fd = new SSDataClass();
                    fd.Feed = Vendor.ToString();
                    fd.Type = DataPacketType.Feed.ToString();
                    fd.Caller = "ProcessTrades";
                    fd.Recap = false;
                    fd.Symbol = Worker.GetEnsignSymbolFromEpic(trade.EXCH_SYM);
                    fd.Last = SSLibrary.StrToDouble(trade.PRICE);
                    fd.LastSize = trade.SIZE;
                    // SEND_TIME is treated as milliseconds and cut to whole seconds, so
                    // 1700000000123 becomes 1700000000.
                    fd.Epoch = Convert.ToInt64(trade.SEND_TIME)/1000;
                    // CompareTo treats NaN as equal to NaN, unlike ==, so this catches a NaN
                    // price.
                    if (fd.Last.CompareTo(Double.NaN) == 0)
                    {
                        ErrorCount[0]++;
                    }
                    if (fd.Errors > 0)
                    {
                        ErrorCount[2]++;
                    }
                    // Only the latest sequence number is kept.
                    SequenceNumber = trade.SEQUENCE_NUMBER;
                    
                    
                    MainForm.QueueFeed.Enqueue(fd.ToString());

                }
            }
            catch (Exception E)
            {
                ErrorCount[0]++;
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }

        /// <summary>
        /// A message can carry both QUOTES and TRADES, and each section present is handled, with
        /// each handler parsing the JSON again. Neither section present, or a parse failure, adds
        /// to ErrorCount[1].
        /// </summary>
        private void ProcessMarketData(string AMarketData)
        {
            try
            {
                int processed = 0;
                dynamic response = JObject.Parse(AMarketData);
                var quote = response.QUOTES;
                var trade = response.TRADES;

                if (quote != null)
                {
                    processed++;
                    ProcessQuotes(AMarketData);
                }

                if (trade != null)
                {
                    processed++;
                    ProcessTrades(AMarketData);
                }
                
                if (processed == 0)
                {
                    ErrorCount[1]++;
                }

            }
            catch (Exception E)
            {
                ErrorCount[1]++;
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }



        /// <summary>
        /// Dispatches on the top-level MESSAGE string; a payload that is not a JSON object fails to
        /// parse and is dropped at the catch.
        /// </summary>
        private void ProcessPayload(string APayload)
        {
            try
            {

                JObject o = JObject.Parse(APayload);
                // Text of the first property, kept in a local and not used for dispatch; an empty
                // object makes First null and ends handling at the catch.
                string hash = o.First.ToString();
                // GetValue returns null when MESSAGE is absent, so ToString throws and the message
                // is dropped at the catch.
                string message = o.GetValue("MESSAGE").ToString();
                switch (message)
                {
                    case "MARKET_DATA_UPDATE":
                        ProcessMarketData(APayload);
                        break;
                    case "HEARTBEAT":
                        ProcessHeartbeat(APayload);
                        break;
                    case "SERVER_READY":
                        ProcessServerReady(APayload);
                        break;
                    case "GET_TRADEABLE_SYMS_REPLY":
                        ProcessTradeableSymbols(APayload);
                        break;
                    case "GET_SECURITY_DEFINITIONS_REPLY":
                        ProcessSecurityDefinitionsReply(APayload);
                        break;
                    case "SYMBOL_FINDER_REPLY":
                        ProcessSymbolFinderReply(APayload);
                        break;
                    case "SUBSCRIBE_QUOTES_REPLY":
                        ProcessSubscribeQuotesReply(APayload);
                        break;
                    case "SUBSCRIBE_TRADES_REPLY":
                        ProcessSubscribeTradesReply(APayload);
                        break;
                    case "INDICATORS_SUBSCRIBE_REPLY":
                        ProcessIndicatorsSubscribeReply(APayload);
                        break;
                    case "INDICATORS_UPDATE":
                        ProcessIndicatorsUpdate(APayload);
                        break;
                    // Unrecognized messages fall through here and are dropped.
                    default:
                        string t = APayload;
                        break;
                }


            }
            catch (Exception E)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), E);
            }
        }



    }
}
