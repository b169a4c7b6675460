/*
 * Fetches recent daily bars for one contract over a websocket and turns the last two into a single
 * recap feed packet. The packet carries today's open, high, low and volume and yesterday's close.
 * The constructor stores the symbol, contract, session key and queue and wires the socket. Execute
 * connects, and the open handler builds and sends a daily backfill request covering the last six
 * days. The message handler builds the packet, queues it and closes the socket, after which the
 * close handler unhooks all events. Every method catches and logs its own exceptions, so failures
 * show only in the log and as a missing packet.
 */
using System;
using System.Reflection;
using System.Text;
using GarvaNor;
using WebSocketSharp;
using Newtonsoft.Json;

namespace LantaNo.Vendors.TransAct
{
    public class RecapSocket
    {
        private SSQueue _feedQueue = null;
        /// <summary>
        /// _symbol only labels the queued packet and log lines. The request identifies the contract
        /// through _contract.contract_id, so _contract must not be null by the time the socket
        /// opens.
        /// </summary>
        private String _symbol = String.Empty;
        private ContractType _contract = null;
        /// <summary>
        /// Copied unchanged into each backfill request.
        /// </summary>
        private String _sessionKey = String.Empty;
        /// <summary>
        /// Scales every price in the recap. It must be set before the response arrives; at 0 all
        /// prices become 0.
        /// </summary>
        public Double MiniPriceIncrement { get; set; }
        private WebSocket _webSocket = null;

        /// <summary>
        /// Construction does not throw; any failure while storing values or wiring the socket is
        /// only logged.
        /// </summary>
        public RecapSocket(String ASymbol, ContractType AContract, String ASessionKey, SSQueue AFeedQueue)
        {
            try
            {
                _symbol = ASymbol;
                _contract = AContract;
                _sessionKey = ASessionKey;
                _feedQueue = AFeedQueue;

                InitSocket();
            }
            catch (System.Exception e)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
        }
        private void InitSocket()
        {
            try
            {
                _webSocket = new WebSocket("wss://backfill.transactfutures.com:1869", new[] { "backfillapi" });
                _webSocket.OnOpen += _webSocket_OnOpen;
                _webSocket.OnError += _webSocket_OnError;
                _webSocket.OnClose += _webSocket_OnClose;
                _webSocket.OnMessage += _webSocket_OnMessage;
            }
            catch (System.Exception e)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
        }
        private void CleanUp()
        {
            try
            {
                _webSocket.OnOpen -= _webSocket_OnOpen;
                _webSocket.OnError -= _webSocket_OnError;
                _webSocket.OnClose -= _webSocket_OnClose;
                _webSocket.OnMessage -= _webSocket_OnMessage;
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Done", "");
            }
            catch (System.Exception e)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
        }
        /// <summary>
        /// Private and called only from the message handler, so the connection closes after the
        /// first response.
        /// </summary>
        private void Disconnect()
        {
            try
            {
                _webSocket.CloseAsync();
            }
            catch (System.Exception e)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// Start of the request window: the current UTC time minus six days, in whole Unix seconds.
        /// E.g. if now were 1,000,000 s after the epoch, the result would be 1,000,000 − 518,400 =
        /// "481600".
        /// </summary>
        private String GetStartTime()
        {
            String result = String.Empty;
            try
            {
                //1573046903
                DateTime thisDate = DateTime.UtcNow.AddDays(-6);
                // Subtracting DateTime values ignores their Kind, so this unspecified-kind epoch
                // behaves as UTC against UtcNow.
                DateTime dtDateTime = new DateTime(1970, 1, 1);
                TimeSpan ts = thisDate - dtDateTime;
                double epoch = ts.TotalSeconds;
                // The cast drops the fractional second.
                Int64 e = (Int64)epoch;
                result = e.ToString();
            }
            catch (System.Exception e)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
            // Stays empty if anything above threw.
            return result;
        }
        /// <summary>
        /// End of the window: the current UTC time in whole Unix seconds, so the request spans
        /// about six days ending now.
        /// </summary>
        private String GetEndTime()
        {
            String result = String.Empty;
            try
            {
                //1573046903
                DateTime thisDate = DateTime.UtcNow;
                DateTime dtDateTime = new DateTime(1970, 1, 1);
                TimeSpan ts = thisDate - dtDateTime;
                double epoch = ts.TotalSeconds;
                result = ((Int64)epoch).ToString();
            }
            catch (System.Exception e)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
            return result;
        }

        /// <summary>
        /// Starts the exchange; the request itself goes out from OnOpen once the synchronous
        /// Connect succeeds.
        /// </summary>
        public void Execute()
        {
            try
            {
                _webSocket.Connect();
            }
            catch (System.Exception e)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }

        }

        private void _webSocket_OnOpen(object sender, EventArgs e)
        {
            try
            {
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Connected", "");
                SendRequest();
            }
            catch (System.Exception error)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), error, "");
            }
        }

        /// <summary>
        /// Treats the message as the full response, builds the recap from it, then closes the
        /// socket. ProcessHistory logs its own failures, so the socket is closed even when no
        /// packet was built.
        /// </summary>
        private void _webSocket_OnMessage(object sender, MessageEventArgs e)
        {
            try
            {
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), e.Data.Length.ToString() + " packet length", _symbol);
                ProcessHistory(e);
                Disconnect();
            }
            catch (System.Exception error)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), error, "");
            }
        }

        /// <summary>
        /// CleanUp here means no further events reach this instance after the close.
        /// </summary>
        private void _webSocket_OnClose(object sender, CloseEventArgs e)
        {
            try
            {
                String reason = e.Reason;
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), reason, "");
                CleanUp();
            }
            catch (System.Exception error)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), error, "");
            }
        }

        private void _webSocket_OnError(object sender, ErrorEventArgs e)
        {
            try
            {
                String err = e.Message;
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), err, "");
            }
            catch (System.Exception error)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), error, "");
            }
        }

        /// <summary>
        /// Builds a daily backfill request for the six-day window; cmd, is_initial, period and type
        /// are always these fixed strings.
        /// </summary>
        private void SendRequest()
        {
            try
            {
                RequestBackfillType request = new RequestBackfillType();
                request.cmd = "BACKFILL";
                request.is_initial = "1";
                request.period = "D";
                request.type = "day";
                request.session_key = _sessionKey;
                request.contract_id = _contract.contract_id;
                // Both bounds are strings of Unix seconds, e.g. start "481600" and end "1000000"
                // for the example in GetStartTime.
                request.end_time = GetEndTime();
                request.start_time = GetStartTime();
                String json = JsonConvert.SerializeObject(request);
                Send(json);
            }
            catch (System.Exception error)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), error, "");
            }
        }

        /// <summary>
        /// Send errors are logged, not rethrown.
        /// </summary>
        public void Send(String AMessage)
        {
            try
            {
                _webSocket.Send(AMessage);
            }
            catch (System.Exception e)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
        }

        /// <summary>
        /// Returns the last non-blank line, trimmed, as today's bar, or an empty string when every
        /// line is blank. E.g. lines A, B and C plus a trailing empty line give C.
        /// </summary>
        private String GetTodaysBar(String[] AData)
        {
            String result = String.Empty;
            try
            {
                int j = AData.Length - 1;
                for (int i = j; i >= 0; i--)
                {
                    String line = AData[i].Trim();
                    if (line.Length > 0)
                    {
                        result = line;
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
            return result;
        }
        /// <summary>
        /// Returns the second non-blank line counted from the end. The first one found only sets
        /// inYesterday, and the next one is returned. For A, B and C plus a trailing empty line
        /// this gives B; with fewer than two non-blank lines it returns an empty string.
        /// </summary>
        private String GetYesterdaysBar(String[] AData)
        {
            String result = String.Empty;
            try
            {
                Boolean inYesterday = false;

                int j = AData.Length - 1;
                for (int i = j; i >= 0; i--)
                {
                    String line = AData[i].Trim();
                    if (line.Length > 0)
                    {
                        if (inYesterday)
                        {
                            result = line;
                            break;
                        }
                        inYesterday = true;
                    }
                }
            }
            catch (System.Exception e)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
            return result;
        }

        /// <summary>
        /// When either chosen line is empty or not valid JSON, deserialization or the field reads
        /// below fail and the catch logs it, so no packet is queued.
        /// </summary>
        private void ProcessHistory(MessageEventArgs e)
        {
            try
            {
                String[] data = e.Data.Split('\n');

                SSDataClass ssd = new SSDataClass();
                StringBuilder line = new StringBuilder();

                String today = GetTodaysBar(data);
                String yesterday = GetYesterdaysBar(data);

                TransActHistoryResponse todayBar = JsonConvert.DeserializeObject<TransActHistoryResponse>(today);
                TransActHistoryResponse yesterdayBar = JsonConvert.DeserializeObject<TransActHistoryResponse>(yesterday);

                // Only the recap flag, identity fields, open, high, low, previous close and volume
                // are set here.
                ssd.Recap = true;
                ssd.Symbol = _symbol;
                ssd.Feed = SSEnums.Vendors.TransAct.ToString();
                ssd.Type = SSEnums.DataPacketType.Feed.ToString();
                // Raw values are scaled as in the history file: 210 with an increment of 0.25
                // gives 52.5. Volume is not scaled.
                ssd.Open = SSLibrary.StrToDouble(todayBar.open, 0) * MiniPriceIncrement;
                ssd.High = SSLibrary.StrToDouble(todayBar.high, 0) * MiniPriceIncrement;
                ssd.Low = SSLibrary.StrToDouble(todayBar.low, 0) * MiniPriceIncrement;
                ssd.PrevClose = SSLibrary.StrToDouble(yesterdayBar.close, 0) * MiniPriceIncrement;
                ssd.Volume = SSLibrary.StrToLong(todayBar.vol, 0);

                // Queued as a pipe-formatted string on the shared feed queue.
                this._feedQueue.Enqueue(ssd.ToString(SSEnums.ToStringType.Pipe));
            }
            catch (System.Exception error)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), error, "");
            }
        }
    }
}
