/*
 * Wraps a WebSocketSharp client for a secure price-feed connection: Connect opens it and sends a
 * JSON logon, and each incoming message is split into newline-separated lines that go onto the
 * admin queue. The socket's open, close, error and message handlers update Connected and
 * PacketCount and report through Log, which writes to the log queue and to MainForm.Log. Send
 * relies on the socket that Connect creates, and Disconnect and Dispose close it and detach the
 * handlers. Every method and handler catches its own exceptions and logs them rather than
 * throwing.
 */
using System;
using System.Reflection;
using GarvaNor;
using Newtonsoft.Json;
using WebSocketSharp;

namespace LantaNo.Vendors.TransAct
{
    class FeedSocket : IDisposable
    {
        private SSQueue _logQueue { get; set; } = null;
        private SSQueue _adminQueue { get; set; } = null;
        /// <summary>
        /// Stays null until Connect runs, and Disconnect checks for that null before closing.
        /// </summary>
        private WebSocket _webSocket = null;

        /// <summary>
        /// Counts non-empty lines, not socket messages; for example, the message "a\nb\n" splits
        /// into "a", "b" and "", so the count goes up by 2.
        /// </summary>
        public int PacketCount { get; private set; } = 0;
        public bool Connected { get; private set; } = false;

        public FeedSocket(SSQueue AAdminQueue, SSQueue ALogQueue)
        {
            try
            {
                _logQueue = ALogQueue;
                _adminQueue = AAdminQueue;
            }
            catch (System.Exception e)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
        }

        public void Dispose()
        {
            try
            {
                Log("Transact.FeedSocket.Dispose", "Disposing");
                Disconnect();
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
                String status = " *** ";

                WebSocket sock = (WebSocket)sender;
                if (sock != null)
                {
                    status = sock.IsAlive.ToString();
                    // Connected takes the socket's live state when the open event fires, alongside
                    // the check that Connect makes after connecting.
                    Connected = sock.IsAlive;
                }
                Log("Transact.FeedSocket._webSocket_OnOpen", status);
            }
            catch (System.Exception error)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), error, "");
            }
        }

        private void _webSocket_OnClose(object sender, CloseEventArgs e)
        {
            try
            {
                String status = (e).ToString();
                // Any close clears Connected, whether Disconnect asked for it or the server
                // dropped the link.
                Connected = false;
                Log("Transact.FeedSocket._webSocket_OnClose", status);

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
                String status = (e).Message;
                Log("Transact.FeedSocket._webSocket_OnError", status);
            }
            catch (System.Exception error)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), error, "");
            }
        }

        private void _webSocket_OnMessage(object sender, MessageEventArgs e)
        {
            try
            {
                // A trailing newline leaves an empty last element, which the length check below
                // skips.
                String[] results = e.Data.ToString().Split('\n');
                foreach (String tick in results)
                {
                    if (tick.Length > 0)
                    {
                        PacketCount++;
                        // Feed lines go to the admin queue unchanged, while the log queue only
                        // receives messages built by Log.
                        _adminQueue.Enqueue(tick);
                    }
                }
            }
            catch (System.Exception error)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), error, "");
            }
        }

        public void Send(String AMessage)
        {
            try
            {
                // When the socket is not alive, the message is dropped without being queued or
                // retried.
                if (_webSocket.IsAlive)
                {
                    _webSocket.Send(AMessage);
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
        }

        public void Connect(PriceLogonType APriceLogonType, String APriceHost, String APricePort)
        {
            try
            {
                String url = "wss://" + APriceHost + ":" + APricePort;
                // The logon object is serialized before connecting so that it is ready to send as
                // soon as the socket is alive.
                String logon = JsonConvert.SerializeObject(APriceLogonType);

                Log("Transact.FeedSocket.Connect APriceLogonType.account_id", APriceLogonType.account_id);
                // Requests the "priceapi" subprotocol during the WebSocket handshake.
                _webSocket = new WebSocket(url, new[] { "priceapi" });
                _webSocket.OnOpen += _webSocket_OnOpen;
                _webSocket.OnError += _webSocket_OnError;
                _webSocket.OnMessage += _webSocket_OnMessage;
                _webSocket.OnClose += _webSocket_OnClose;
                // WebSocketSharp's Connect blocks until the handshake finishes or fails, so
                // IsAlive is meaningful on the next line.
                _webSocket.Connect();

                Connected = _webSocket.IsAlive;
                if (Connected)
                {
                    Log("Transact.FeedSocket.Connect", "Connected");
                    // The logon goes out only when the socket is alive right after Connect;
                    // otherwise no logon is sent, and nothing here tries again.
                    Send(logon);
                }
            }
            catch (System.Exception error)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), error, "");
            }
        }

        public void Disconnect()
        {
            try
            {
                Log("Transact.FeedSocket.Disconnect", "Disconnecting");
                if (_webSocket == null)
                {
                    return;
                }
                // The handlers are detached only after Close, so a close event raised while
                // closing can still reach the close handler.
                _webSocket.Close();
                Connected = false;
                _webSocket.OnOpen -= _webSocket_OnOpen;
                _webSocket.OnError -= _webSocket_OnError;
                _webSocket.OnClose -= _webSocket_OnClose;
                _webSocket.OnMessage -= _webSocket_OnMessage;
                Log("Transact.FeedSocket.Disconnect", "Disconnected");
            }
            catch (System.Exception e)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
        }
        public void Log(String ASender, String AMessage)
        {
            try
            {
                // A null message is dropped entirely and reaches neither the log queue nor
                // MainForm.Log.
                if (AMessage == null)
                {
                    return;
                }
                SSMessageClass msg = new SSMessageClass();
                msg.Feed = SSEnums.Vendors.TransAct.ToString();
                msg.Type = SSEnums.DataPacketType.Log.ToString();
                msg.Message = ASender + ": " + AMessage;
                // The log queue receives the message in pipe-delimited form, tagged with the
                // TransAct feed and the Log packet type.
                _logQueue.Enqueue(msg.ToString(SSEnums.ToStringType.Pipe));

                MainForm.Log.Info(MethodInfo.GetCurrentMethod(), AMessage, ASender);
            }
            catch (System.Exception e)
            {
                MainForm.Log.Exception(MethodInfo.GetCurrentMethod(), e, "");
            }
        }
    }
}
