/*
 * Connects to the vendor's market data over a websocket. Connect first tears down any previous
 * session through Disconnect, awaits an access token from an HTTP endpoint, and only then opens
 * the socket, because ConnectToWebSocket refuses to run without a token. When the socket opens,
 * heartbeats start and an authorize request carrying the token is sent. Each incoming frame is
 * classified by its first character. Array frames are split into JSON items, and each item goes to
 * the quote worker, the history worker or the response handler according to the first letter of
 * its first key. Reset clears the per-session state and disposes both workers, which each
 * connection creates again.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GarvaNor;
using LantaNo.Vendors.Tradovate.AccessToken;
using LantaNo.Vendors.Tradovate.History;
using LantaNo.Vendors.Tradovate.Quotes;
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Security.Authentication;
using System.Threading.Tasks;
using WebSocket4Net;

namespace LantaNo.Vendors.Tradovate
{
    public class SSTradovateClass : IVendorInterface, IDisposable
    {
        private SSQueue QueueFeed { get; set; }

        private SSQueue QueueSoftware { get; set; }

        /// <summary>
        /// Request counter written into each authorize frame. AuthorizeWebSocket increments it
        /// before use, so after Reset sets it to 0 the first request carries id 1.
        /// </summary>
        public int RequestId { get; set; } = 0;

        /// <summary>
        /// Counts every non-empty frame received, including heartbeat and unrecognised frames,
        /// because it is incremented before dispatch. Status displays it.
        /// </summary>
        public int PacketCount { get; private set; } = 0;

        public bool Connected { get; private set; } = false;

        public bool Authorized { get; private set; } = false;

        /// <summary>
        /// Checked in Socket_Closed to decide whether the socket is also disposed and cleared.
        /// Reset sets it back to false.
        /// </summary>
        private bool PlannedDisconnect { get; set; } = false;

        private SSStateClass State { get; set; } = null;

        /// <summary>
        /// Holds the token response between GetAccessToken and ConnectToWebSocket. Null means there
        /// is no usable token, and ConnectToWebSocket then stops with an Error state.
        /// </summary>
        private AccessTokenResponseClass AccessResponse { get; set; } = null;

        /// <summary>
        /// Both workers are created per connection in ConnectToWebSocket and disposed by Reset, so
        /// they are null before the first connect and after any Reset.
        /// </summary>
        private QuoteWorker QuoteWorker { get; set; } = null;

        private HistoryWorker HistoryWorker { get; set; } = null;

        public WebSocket4Net.WebSocket Socket { get; private set; } = null;

        public SSEnums.Vendors Vendor { get; private set; } = SSEnums.Vendors.Tradovate;

        /// <summary>
        /// Takes the application's feed and software queues from MainForm and puts the state object
        /// into Ready.
        /// </summary>
        public SSTradovateClass()
        {
            try
            {
                this.QueueFeed = MainForm.QueueFeed;

                this.QueueSoftware = MainForm.QueueSoftware;

                this.State = new SSStateClass(SSEnums.Vendors.Tradovate);

                State.Set(SSEnums.ConnectionState.Ready, "");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        public void Free()
        {
            try
            {
                this.Dispose();
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        public void Dispose()
        {
            try
            {
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// Fetches a token for the chosen environment and stores it in AccessResponse. On any
        /// failure AccessResponse ends null and State becomes Error; that is the only way
        /// ConnectToWebSocket learns of the failure, since nothing is thrown to the caller.
        /// </summary>
        private async Task GetAccessToken(string[] AList)
        {

            try
            {
                // With a debugger attached, the host name gains a -d suffix, so demo becomes
                // demo-d and live becomes live-d.
                string type = System.Diagnostics.Debugger.IsAttached ? "-d" : string.Empty;

                var auth = new AccessTokenWorker();

                // Only a value equal to DEMO after upper-casing and trimming, such as " demo",
                // selects the demo host. Any other value selects live.
                var mode = SSLibrary.GetValue("environment", AList).ToUpper().Trim();

                var url = mode == "DEMO" ? "https://demo" + type + ".tradovateapi.com/v1/auth/accesstokenrequest" : "https://live" + type + ".tradovateapi.com/v1/auth/accesstokenrequest";

                // The computed URL is passed as the default to ReadString for the AuthUrl key,
                // which lets the ini file replace it.
                url = new SSIniFile(SSLibrary.GetFilename("IniFiles", "Tradovate.ini")).ReadString("AuthUrl", url);

                // Cleared before the await so that a failed request cannot leave the previous
                // session's token in place.
                AccessResponse = null;

                await auth.GetAccessToken(url, AList);

                AccessResponse = auth.AccessResponse;

                // A null or empty token counts as failure. If auth.AccessResponse itself is null,
                // reading accessToken throws, and the catch below has the same effect.
                if (this.AccessResponse.accessToken == null || this.AccessResponse.accessToken.Length == 0)
                {
                    AccessResponse = null;

                    State.Set(SSEnums.ConnectionState.Error, "");

                    MainForm.Log.Error(MethodBase.GetCurrentMethod(), "AccessToken is null or Length == 0", "");
                }

            }
            catch (Exception ex)
            {
                AccessResponse = null;

                State.Set(SSEnums.ConnectionState.Error, "");

                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
            }

        }

        /// <summary>
        /// Drops the message without notice unless the socket is open, so anything sent before
        /// Socket_Opened or after a close is lost.
        /// </summary>
        public void Send(string AMessage)
        {
            try
            {
                if (Socket.State != WebSocketState.Open)
                    return;

                Socket.Send(AMessage);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// Waits 2.5 seconds, sends an empty JSON array if the socket is still open, then calls
        /// itself. The chain ends at the first check that finds the socket not open.
        /// </summary>
        private async void ScheduleHeartbeats()
        {
            await Task.Delay(2500);
            if (Socket.State == WebSocketState.Open)
            {
                Send("[]");

                ScheduleHeartbeats();
            }
        }

        /// <summary>
        /// Errors change no state here; they are only reported through LogIt.
        /// </summary>
        private void Socket_Error(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            try
            {
                LogIt("SSTradovate.Socket_Error", e.Exception.Message);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
            }
        }

        /// <summary>
        /// Needs the token stored by GetAccessToken. Socket_Opened calls this once the socket is
        /// open, because Send drops anything sent earlier.
        /// </summary>
        public void AuthorizeWebSocket()
        {
            try
            {
                if (this.Socket == null)
                {
                    State.Set(SSEnums.ConnectionState.Error, "");

                    return;
                }

                RequestId = RequestId + 1;

                // Four newline-terminated parts: the word authorize, the request id, an empty line
                // and the token. With RequestId at 0 before the call, this gives authorize, 1, a
                // blank line, then the token.
                var message = $"authorize\n{RequestId}\n\n{this.AccessResponse.accessToken}\n";

                this.Send(message);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// Runs when the socket opens: starts the heartbeat chain, marks the state Connected and
        /// immediately sends the authorize request.
        /// </summary>
        private void Socket_Opened(object sender, EventArgs e)
        {
            try
            {
                ScheduleHeartbeats();

                State.Set(SSEnums.ConnectionState.Connected, "");

                this.Authorized = false;

                this.Connected = true;

                AuthorizeWebSocket();
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
            }
        }

        /// <summary>
        /// Both paths call Reset, which disposes the workers and clears the token. Only a planned
        /// disconnect also disposes the socket and sets it to null, after which Status reports Not
        /// Connected.
        /// </summary>
        private void Socket_Closed(object sender, EventArgs e)
        {
            try
            {
                State.Set(SSEnums.ConnectionState.Disconnected, "");

                if (PlannedDisconnect)
                {
                    Reset();

                    Socket.Dispose();

                    Socket = null;
                }
                else
                {
                    Reset();
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
            }
        }

        private void ProcessOpenEvent(string AJson)
        {
            try
            {
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        private void ProcessHeartbeatEvent(string AJson)
        {
            try
            {
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        private void ProcessCloseEvent(string AJson)
        {
            try
            {
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        private void ProcessEvent(string APacket)
        {
            try
            {
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
            }
        }

        private void ProcessResponseMessage(dynamic AJson)
        {
            try
            {
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// Routes an e-type item by its e field: md goes to the quote worker and chart to the
        /// history worker. Clock, props, shutdown and any other value are ignored.
        /// </summary>
        private void ProcessServerEventMessage(dynamic AJson)
        {
            try
            {
                string type = AJson.e;

                switch (type)
                {
                    case "md":
                        QuoteWorker.ProcessMarketData(AJson);
                        break;
                    case "chart":
                        HistoryWorker.ProcessChartData(AJson);
                        break;
                    case "clock":
                        break;
                    case "props":
                        break;
                    case "shutdown":
                        break;
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// Picks the handler from the third character of the compact JSON item, which is the first
        /// letter of its first key. For {"e":"md",...} index 2 is e; for {"s":200,"i":1,...} it is
        /// s. So the route depends on key order, not on which keys are present.
        /// </summary>
        private void ProcessServerEvent(string AJson)
        {
            try
            {
                // Parsed before the switch, so invalid JSON throws into the catch and is logged
                // whatever its type letter.
                dynamic json = JToken.Parse(AJson);

                var type = AJson.Substring(2, 1);

                switch (type)
                {
                    case "e":
                        this.ProcessServerEventMessage(json);
                        break;
                    case "i":
                        this.ProcessResponseMessage(json);
                        break;
                    case "s":
                        QuoteWorker.ProcessSubscriptionMessage(json);
                        break;
                    default:
                        {
                            MainForm.Log.Error(MethodBase.GetCurrentMethod(), $"Undefined Event Type: " + AJson, "");
                        }
                        break;
                }


            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
            }
        }

        /// <summary>
        /// Each frame is one type letter followed by a payload. Only a frames, which carry an array
        /// of items, reach further processing; h, o and c go to their own handlers and anything
        /// else is logged as undefined.
        /// </summary>
        private void Socket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {
                // Empty frames are ignored and are not counted in PacketCount.
                if (e.Message.Length == 0) return;

                var type = e.Message.Substring(0, 1);

                var packet = this.ExtractPacket(e.Message);

                PacketCount = PacketCount + 1;

                switch (type)
                {
                    case "a":
                        {
                            // ExtractPacket removed the outer brackets, so they are added back
                            // before parsing. For example, a[{x},{y}] gives {x},{y} and then an
                            // array of two items. Each item is re-serialised compactly so
                            // ProcessServerEvent can read its key letter by position.
                            foreach (var item in JArray.Parse("[" + packet + "]"))
                                this.ProcessServerEvent(item.ToString(Formatting.None));
                        }
                        break;
                    case "h":
                        {
                            this.ProcessHeartbeatEvent(packet);
                        }
                        break;
                    case "o":
                        {
                            this.ProcessOpenEvent(packet);
                        }
                        break;
                    case "c":
                        {
                            this.ProcessCloseEvent(packet);
                        }
                        break;
                    default:
                        {
                            MainForm.Log.Error(MethodBase.GetCurrentMethod(), $"Undefined Frame: " + type, "");
                        }
                        break;
                }
            }
            catch (Exception er)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), er, "");
            }
        }

        /// <summary>
        /// Strips the type letter and opening bracket from the front and one character from the
        /// end. For example, a[{x}] (length 6) becomes Substring(2, 3) = {x}. A one-character frame
        /// such as h returns empty. A two-character frame asks for a negative length, which throws
        /// and is logged, and also returns empty.
        /// </summary>
        private string ExtractPacket(string AServerFrame)
        {
            string result = string.Empty;

            try
            {
                /////converts for example "a[{ \"i\":13,\"s\":200, \"n\":12, \"v\":[\"result\",null,{ \"timeslot\":{ \"Number_of_Rows\":2,\"t\":[\"time\",\"value\"],\"r\":[{\"time\":1.57253448e+12,\"value\":4.022484308623568},{\"time\":1.572534512e+12,\"value\":0.4}] }, \"iceberg\":{ \"Number_of_Rows\":0,\"t\":[]},\"HVP\":{ \"Number_of_Rows\":0,\"t\":[]} }]}]"
                ///to
                /// { "i":13,"s":200, "n":12, "v":["result",null,{ "timeslot":{ "Number_of_Rows":2,"t":["time","value"],"r":[{"time":1.57253448e+12,"value":4.022484308623568},{"time":1.572534512e+12,"value":0.4}] }, "iceberg":{ "Number_of_Rows":0,"t":[]},"HVP":{ "Number_of_Rows":0,"t":[]} }]
                ///
                if (AServerFrame.Length > 1)
                {
                    result = AServerFrame.Substring(2, AServerFrame.Length - 3);
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }

            return result;
        }

        /// <summary>
        /// Clears per-connection state and disposes both workers. It does not touch the socket, so
        /// callers close or dispose it themselves.
        /// </summary>
        private void Reset()
        {
            try
            {
                this.RequestId = 0;

                this.Connected = false;

                this.Authorized = false;

                this.AccessResponse = null;

                this.PlannedDisconnect = false;

                if (this.QuoteWorker != null)
                {
                    this.QuoteWorker.Dispose();
                    this.QuoteWorker = null;
                }

                if (this.HistoryWorker != null)
                {
                    this.HistoryWorker.Dispose();
                    this.HistoryWorker = null;
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// Opens the socket only when GetAccessToken left a non-empty token; otherwise it sets
        /// Error and returns. Workers are created and handlers attached before Open, so every event
        /// and message has somewhere to go.
        /// </summary>
        private void ConnectToWebSocket(string[] AList)
        {
            try
            {
                if (AccessResponse != null)
                {
                    if (AccessResponse.accessToken.Length == 0)
                    {
                        State.Set(SSEnums.ConnectionState.Error, "");
                        return;
                    }

                }
                else
                {
                    State.Set(SSEnums.ConnectionState.Error, "");

                    return;
                }


                var mode = SSLibrary.GetValue("environment", AList).ToUpper().Trim();

                // The demo or live market data host is chosen the same way as in GetAccessToken
                // but without the debugger suffix. A WebSocketUrl key in Tradovate.ini can replace
                // it.
                var url = mode == "DEMO" ? "wss://md-d.tradovateapi.com/v1/websocket" : "wss://md.tradovateapi.com/v1/websocket";
                url = new SSIniFile(SSLibrary.GetFilename("IniFiles", "Tradovate.ini")).ReadString("WebSocketUrl", url);

                State.Set(SSEnums.ConnectionState.Connecting, "");

                SslProtocols ssl = SslProtocols.Tls12;

                Socket = new WebSocket4Net.WebSocket(url, "", null, null, "", "", WebSocketVersion.None, null, ssl, 0);

                // Library pings are off because ScheduleHeartbeats sends its own [] frames.
                Socket.EnableAutoSendPing = false;

                // Disables Nagle batching so small frames such as heartbeats go out at once.
                Socket.NoDelay = true;

                Socket.Error += new EventHandler<SuperSocket.ClientEngine.ErrorEventArgs>(Socket_Error);

                Socket.Opened += new EventHandler(Socket_Opened);

                Socket.Closed += new EventHandler(Socket_Closed);

                Socket.MessageReceived += new EventHandler<MessageReceivedEventArgs>(Socket_MessageReceived);

                // Both workers receive this instance and the new socket; Reset disposes them
                // again.
                QuoteWorker = new QuoteWorker(this, Socket);

                HistoryWorker = new HistoryWorker(this, Socket);

                Socket.Open();
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// Because this is async void, callers regain control at the first await and cannot observe
        /// completion. The order is teardown, then token, then socket. A failed token fetch leaves
        /// AccessResponse null, which ConnectToWebSocket turns into an Error state.
        /// </summary>
        public async void Connect(string[] AList)
        {
            try
            {
                Disconnect();

                await GetAccessToken(AList);

                ConnectToWebSocket(AList);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
            }
        }

        /// <summary>
        /// Reset runs first, then the handlers are detached before Close. Socket_Closed therefore
        /// does not run for this close, and the Disconnected state is set here instead.
        /// </summary>
        public void Disconnect()
        {
            try
            {
                State.Set(SSEnums.ConnectionState.Disconnecting, "");

                this.Reset();

                if (this.Socket != null)
                {
                    this.Connected = false;

                    // A new delegate instance removes the earlier one, because delegates compare
                    // equal by target and method.
                    Socket.Error -= new EventHandler<SuperSocket.ClientEngine.ErrorEventArgs>(Socket_Error);

                    Socket.Opened -= new EventHandler(Socket_Opened);

                    Socket.Closed -= new EventHandler(Socket_Closed);

                    Socket.MessageReceived -= new EventHandler<MessageReceivedEventArgs>(Socket_MessageReceived);

                    Socket.Close();

                    Socket.Dispose();
                }

                State.Set(SSEnums.ConnectionState.Disconnected, "");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }


        public void GetQuotes()
        {
            try
            {
                MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Not implemented.", "");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// Reports a sender and message both to the log and to the shared feed queue as a
        /// pipe-formatted Heartbeat message. For example: SSTradovate.Socket_Error: followed by the
        /// error text.
        /// </summary>
        public void LogIt(string ASender, string AMessage)
        {
            try
            {
                SSMessageClass msg = new SSMessageClass();

                msg.Feed = SSEnums.Vendors.Tradovate.ToString();

                msg.Type = SSEnums.DataPacketType.Heartbeat.ToString();

                msg.Message = $"{ASender}: {AMessage}";

                MainForm.Log.Info(MethodBase.GetCurrentMethod(), msg.Message, "");

                MainForm.QueueFeed.Enqueue(msg.ToString(SSEnums.ToStringType.Pipe));
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        public void Login(string[] AList)
        {
            try
            {
                MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Not implemented.", "");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// Before Connect, or after Reset, the history worker is null and the resulting exception
        /// is only logged. Subscribe behaves the same way with the quote worker.
        /// </summary>
        public void RequestHistory(string[] AList)
        {
            try
            {
                this.HistoryWorker.RequestHistory(AList);
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        public void Save(string[] AList)
        {
            try
            {
                MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Not implemented.", "");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// Returns Not Connected when there is no socket. When the socket is open it returns
        /// Connected: N, with N the packet count (forcing State to Connected first if needed), e.g.
        /// Connected: 42. Otherwise it returns the name of the current state.
        /// </summary>
        public string Status()
        {
            string result = string.Empty;

            try
            {
                result = State.State.ToString();

                if (Socket == null)
                    return "Not Connected";

                if (Socket.State == WebSocketState.Open)
                    if (State.State != SSEnums.ConnectionState.Connected)
                        State.Set(SSEnums.ConnectionState.Connected, "");

                if (Socket.State == WebSocketState.Open)
                    if (State.State == SSEnums.ConnectionState.Connected)
                        result = $"Connected: {PacketCount}";
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
            }

            return result;
        }

        public void Subscribe(string ASymbol)
        {
            try
            {
                this.QuoteWorker.SubscribeToSymbol(ASymbol);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
            }
        }

        public void Unsubscribe(string ASymbol)
        {
            try
            {
                MainForm.Log.Error(MethodBase.GetCurrentMethod(), "Not implemented.", "");
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        public void Log(string ASender, string AMessage)
        {
            try
            {
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        public void TimerUpdate()
        {
            try
            {
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
    }
}
