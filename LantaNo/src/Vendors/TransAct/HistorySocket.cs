/*
 * Downloads one batch of historical bars over a websocket, writes them to a pipe-delimited text
 * file, then announces that file on the feed queue. The caller sets Request, Symbol, Interval and
 * MiniPriceIncrement, then calls Connect. The open handler serializes Request and sends it. The
 * message handler parses the reply through ProcessHistory and closes the socket, and the close
 * handler unhooks all four event handlers. Failures along the way are logged through MainForm.Log
 * rather than thrown, so a caller sees success only as the queued history record.
 */
using System;
using WebSocketSharp;
using Newtonsoft.Json;
using GarvaNor;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using IStreamWriter = System.IO.StreamWriter;
using System.Linq;

namespace LantaNo.Vendors.TransAct
{
    public class HistorySocket
    {
        /// <summary>
        /// Receives one history record per successful download; it is the queue handed to the
        /// constructor.
        /// </summary>
        private SSQueue _feedQueue = null;
        private WebSocket _webSocket = null;

        /// <summary>
        /// Serialized as is on open and by Download, so it must be filled in before Connect; a null
        /// here is serialized rather than rejected.
        /// </summary>
        public RequestBackfillType Request = null;

        /// <summary>
        /// Symbol and Interval together name the output file as Symbol.Interval, e.g. AB and 5 give
        /// a file called AB.5.
        /// </summary>
        public String Symbol { get; set; } = String.Empty;
        public String Interval { get; set; } = String.Empty;
        /// <summary>
        /// Multiplier applied to every raw open, high, low and close value; left at 0 it writes
        /// every price as 0.
        /// </summary>
        public double MiniPriceIncrement { get; set; }

        private List<String> _data = new List<string>();
        /// <summary>
        /// Set when the socket opens and exposed read-only through Connected.
        /// </summary>
        private Boolean _connected = false;
        public Boolean Connected { get { return _connected; } }

        /// <summary>
        /// Only builds the socket and wires the handlers; nothing is sent until Connect is called
        /// and the open event fires.
        /// </summary>
        public HistorySocket(SSQueue AFeedQueue)
        {
            _feedQueue = AFeedQueue;
            _webSocket = new WebSocket("wss://backfill.transactfutures.com:1869", new[] { "backfillapi" });

            _webSocket.OnOpen += _webSocket_OnOpen;
            _webSocket.OnError += _webSocket_OnError;
            _webSocket.OnClose += _webSocket_OnClose;
            _webSocket.OnMessage += _webSocket_OnMessage;
        }

        /// <summary>
        /// Sends Request as soon as the connection opens, which is why Request has to be set
        /// beforehand.
        /// </summary>
        private void _webSocket_OnOpen(object sender, EventArgs e)
        {
            _connected = true;
            MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Connected", "");
            SendRequest();
        }

        /// <summary>
        /// Unhooks the handlers once the server or Disconnect closes the connection, so no later
        /// events reach this instance.
        /// </summary>
        private void _webSocket_OnClose(object sender, CloseEventArgs e)
        {
            String reason = e.Reason;
            MainForm.Log.Info(MethodInfo.GetCurrentMethod(), reason, "");
            CleanUp();
        }

        /// <summary>
        /// Each message is treated as a complete response: it is written to disk and the socket is
        /// closed straight after, so one connection yields one file.
        /// </summary>
        private void _webSocket_OnMessage(object sender, MessageEventArgs e)
        {
            WebSocket sock = (WebSocket)sender;
            MainForm.Log.Info(MethodInfo.GetCurrentMethod(), e.Data.Length.ToString() + " packet length", Symbol);

            ProcessHistory(e);
            // Closing asynchronously lets this handler return while the close handshake finishes;
            // OnClose then runs CleanUp.
            Disconnect();
        }

        /// <summary>
        /// Errors are only logged; the socket is not closed here.
        /// </summary>
        private void _webSocket_OnError(object sender, ErrorEventArgs e)
        {
            String err = e.Message;
            MainForm.Log.Info(MethodInfo.GetCurrentMethod(), err, "");
        }

        private void SendRequest()
        {
            String json = JsonConvert.SerializeObject(Request);
            Send(json);
        }

        /// <summary>
        /// Exceptions from the send, e.g. when the socket is not open, are logged and swallowed, so
        /// callers get no failure signal.
        /// </summary>
        public void Send(String AMessage)
        {
            try
            {
                _webSocket.Send(AMessage);
            }
            catch (System.Exception e)
            {
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), e.Message, "");
            }
        }

        /// <summary>
        /// WebSocketSharp's Connect is synchronous; on success OnOpen sends the request.
        /// </summary>
        public void Connect()
        {
            _webSocket.Connect();
        }

        private void CleanUp()
        {
            _webSocket.OnOpen -= _webSocket_OnOpen;
            _webSocket.OnError -= _webSocket_OnError;
            _webSocket.OnClose -= _webSocket_OnClose;
            _webSocket.OnMessage -= _webSocket_OnMessage;
            MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Done", "");
        }

        public void Disconnect()
        {
            _webSocket.CloseAsync();
        }

        /// <summary>
        /// Returns null instead of throwing when the file cannot be opened; a new StreamWriter on
        /// an existing path overwrites that file.
        /// </summary>
        private IStreamWriter GetStreamWriter(String AFile)
        {
            IStreamWriter retValue = null;
            try
            {
                retValue = new IStreamWriter(AFile);
            }
            catch (System.Exception e)
            {
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), e.Message, "");
            }
            return retValue;
        }

        /// <summary>
        /// Converts the newline-separated JSON bars of one message into one text line each, writes
        /// them in a single call, then queues a record naming the file. A first row equal to EMPTY
        /// means there is no data, and nothing is written.
        /// </summary>
        private void ProcessHistory(MessageEventArgs e)
        {
            Int32 count = 0;
            TransActHistoryResponse a = null;

            try
            {
                String[] data = e.Data.Split('\n');
                if (data.Count() == 0)
                {
                    MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Not processing file due data[] == null.", "");
                    return;
                }

                if (data[0] == "EMPTY")
                {
                    MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Not processing file due data[] == EMPTY.", "");
                    return;
                }

                StringBuilder line = new StringBuilder();

                // Files go into a History folder under the working directory, which is created on
                // first use.
                String BarDataFilesPath = SSLibrary.GetWorkingDirectory() + @"\TransAct\History\";
                Decimal priceIncrement = (Decimal)this.MiniPriceIncrement;
                if (!System.IO.Directory.Exists(BarDataFilesPath))
                {
                    System.IO.Directory.CreateDirectory(BarDataFilesPath);
                }

                String file = Symbol + "." + Interval;
                String FullPathToFile = BarDataFilesPath + file;
                // Opening the writer truncates any earlier file for the same symbol and interval
                // before a single row is parsed.
                IStreamWriter w = GetStreamWriter(FullPathToFile);
                if (w == null)
                {
                    MainForm.Log.Info(MethodInfo.GetCurrentMethod(), "Not processing file due to an error.", "");
                    return;
                }

                try
                {
                // Rows are collected in the builder and written only after every row has parsed.
                // An exception in any row disposes the writer and is rethrown to the outer catch,
                // so no record is queued and the file stays empty.
                foreach (String row in data)
                {
                    count++;

                    TransActHistoryResponse h = JsonConvert.DeserializeObject<TransActHistoryResponse>(row);
                    // Rows that deserialize to null, such as the empty string after a trailing
                    // newline, are skipped.
                    if(h == null) { continue; }

                    a = h;

                    // The timestamp is Unix seconds; e.g. 86400 becomes 1970-01-02 00:00:00 UTC
                    // and is then converted to the machine's local time before formatting.
                    long ts = SSLibrary.StrToLong(h.timestamp, 0);
                    DateTime start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    DateTime epoch = start.AddSeconds(ts).ToLocalTime();

                    // Each price is a raw count scaled by the increment: with MiniPriceIncrement
                    // 0.25, an open of 210 is written as 52.50. The finished line reads
                    // open|high|low|close|volume|time|time| followed by CRLF.
                    line.Append(Convert.ToDecimal(h.open) * priceIncrement).Append("|");// 0052.50000000|
                    line.Append(Convert.ToDecimal(h.high) * priceIncrement).Append("|");// 0052.50000000|
                    line.Append(Convert.ToDecimal(h.low) * priceIncrement).Append("|");// 0052.50000000|
                    line.Append(Convert.ToDecimal(h.close) * priceIncrement).Append("|");// 0052.50000000|
                    // Convert.ToInt64 throws on a volume string that is not an integer, which
                    // aborts the whole file through the catch below.
                    line.Append(Convert.ToInt64(h.vol)).Append("|");// 17607|
                    // The same local time is written into both of the last two fields.
                    line.Append(epoch.ToString("yyyy-MM-dd HH:mm:ss")).Append("|");
                    line.Append(epoch.ToString("yyyy-MM-dd HH:mm:ss")).Append("|");
                    line.Append("\r\n");
                }
                }
                catch
                {
                    w.Dispose();
                    throw;
                }

                // The whole file is written in one call after parsing, then flushed and closed.
                w.Write(line.ToString());
                w.Flush();
                w.Close();
                w.Dispose();
                w = null;

                line.Clear();
                line = null;

                // The record is queued only after the file is closed, so readers of the queue find
                // the data complete.
                SSHistoryClass myBar = new SSHistoryClass();
                myBar.Feed = SSEnums.Vendors.TransAct.ToString();
                myBar.Symbol = this.Symbol;
                myBar.Interval = this.Interval;
                myBar.Filename = FullPathToFile;
                _feedQueue.Enqueue(myBar.ToString());
            }
            catch (System.Exception ex)
            {
                // Any failure above, including a rethrown row error, ends here with only a log
                // entry.
                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), ex.Message, "");
            }

        }

        /// <summary>
        /// Sends Request again on the current connection; the socket must already be open,
        /// otherwise Send only logs the failure.
        /// </summary>
        public void Download()
        {
            String JSONrequest = JsonConvert.SerializeObject(Request);
            Send(JSONrequest);
        }
    }

}
