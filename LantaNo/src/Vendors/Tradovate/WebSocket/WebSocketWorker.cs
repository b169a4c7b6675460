/*
 * Wraps one named websocket. The constructor builds a TLS 1.2 socket for the given address and
 * attaches handlers without opening it; Connect opens it and Disconnect closes it. Opening starts
 * a 2.5-second heartbeat of [] frames and sets Connected. A reply frame containing an item with
 * status 200 sets Authorized, and closing clears both flags. Every received message is logged with
 * Name as a prefix, and Send only writes while the socket is open.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Authentication;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using WebSocket4Net;

namespace LantaNo.Vendors.Tradovate.WebSocket
{
    public class WebSocketWorker : IDisposable
    {
        /// <summary>
        /// Prefix for every log line written by this instance.
        /// </summary>
        public string Name { get; private set; } = "WebSocketName is NOT Set";

        public bool Connected { get; private set; } = false;

        public bool Authorized { get; private set; } = false;

        public WebSocket4Net.WebSocket Socket { get; private set; } = null;

        public WebSocketWorker(string AName, string AUri)
        {
            try
            {
                Name = AName;

                SslProtocols ssl = SslProtocols.Tls12;

                Socket = new WebSocket4Net.WebSocket(AUri, "", null, null, "", "", WebSocketVersion.None, null, ssl, 0);

                // Library pings are off; ScheduleHeartbeats sends [] frames instead, the first one
                // 2.5 seconds after opening.
                Socket.EnableAutoSendPing = false;

                Socket.NoDelay = true;

                Socket.Error += new EventHandler<SuperSocket.ClientEngine.ErrorEventArgs>(WebSocket_Error);

                Socket.Closed += new EventHandler(WebSocket_Closed);

                Socket.Opened += new EventHandler(Socket_Opened);

                Socket.MessageReceived += new EventHandler<MessageReceivedEventArgs>(WebSocket_MessageReceived);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
            }
        }

        /// <summary>
        /// Starts the heartbeat chain and marks the socket connected. Authorized waits for a reply
        /// with status 200.
        /// </summary>
        private void Socket_Opened(object sender, EventArgs e)
        {
            try
            {
                ScheduleHeartbeats();

                Connected = true;
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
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

        public void Connect()
        {
            try
            {
                Socket.Open();
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        public void Disconnect()
        {
            try
            {
                Socket.Close();
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }

        private void WebSocket_Error(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            try
            {
                var m = e.Exception.Message;

                MainForm.Log.Error(MethodBase.GetCurrentMethod(), $"{Name}: {m}", "");
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
            }
        }

        /// <summary>
        /// Clears both flags. The heartbeat chain stops by itself at its next check, because the
        /// socket is no longer open.
        /// </summary>
        private void WebSocket_Closed(object sender, EventArgs e)
        {
            try
            {
                Connected = false;

                Authorized = false;

                var m = e.ToString();

                MainForm.Log.Info(MethodBase.GetCurrentMethod(), $"{Name}: {m}", "");
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), ex, "");
            }
        }

        private void WebSocket_MessageReceived(object sender, MessageReceivedEventArgs e)
        {
            try
            {

                // Every frame is logged in full before any check.
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), $"{Name}: {e.Message}", "");

                // Substring(1) drops the leading a so the rest parses as a JSON array. Items
                // without s cast to null and never match, so a[{"s":200,"i":1}] sets the flag.
                // Non-JSON text after a[ throws and is logged. Only a close clears the flag again.
                if (e.Message.StartsWith("a[") && JArray.Parse(e.Message.Substring(1)).Any(m => (int?)m["s"] == 200))   // a request's reply: answered only once authorized
                    this.Authorized = true;


            }
            catch (Exception er)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), er, "");
            }
        }

        public void Send(string AMessage)
        {
            try
            {
                // Messages are dropped without notice unless the socket is open.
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
        /// Waits 2.5 seconds, sends [] if the socket is open, then calls itself. The first check
        /// that finds the socket not open ends the chain.
        /// </summary>
        private async void ScheduleHeartbeats()
        {
            await Task.Delay(2500);
            if (Socket.State == WebSocketState.Open)
            {
                MainForm.Log.Debug(MethodBase.GetCurrentMethod(), "HEARTBEAT: SEND", "");

                Send("[]");

                ScheduleHeartbeats();
            }
        }

    }

}
