/*
 * Keeps a WebSocket session on the authentication subprotocol, which is opened as soon as the
 * object is built. Connect serializes an AuthLogonType to JSON and sends it only once OnOpen has
 * marked the socket alive; it never opens the socket itself. Each incoming message is logged,
 * shortened when long, and pushed as raw text onto the queue given to the constructor for other
 * code to consume. Disconnect closes the socket and detaches the handlers.
 */
using System;
using System.Net.Sockets;


using WebSocketSharp;

using GarvaNor;

using Newtonsoft.Json;


namespace LantaNo.Vendors.TransAct
{
    // *************************************************************************
    // Web Socket:  wss://authenticationapi.transactfutures.com:1869
    // *************************************************************************
    public class AuthSocket
    {
        #region Private 

        /// <summary>
        /// Receives the text of every message that arrives in _webSocket_OnMessage.
        /// </summary>
        private SSQueue AdminQueue = null;
        private WebSocket Socket = null;

        /// <summary>
        /// Set only by _webSocket_OnOpen; nothing in this class sets it back to false.
        /// </summary>
        private bool Connected = false;

        #endregion
        #region Public

        #endregion


        public string Name { get; private set; } = "AuthSocket";



        public AuthSocket(SSQueue AAuthQueue)
        {
            AdminQueue = AAuthQueue;

            Socket = new WebSocket("wss://authenticationapi.transactfutures.com:1869", new string[] { "authenticateapi" });
            Socket.OnOpen += _webSocket_OnOpen;
            Socket.OnError += _webSocket_OnError;
            Socket.OnClose += _webSocket_OnClose;
            Socket.OnMessage += _webSocket_OnMessage;

            // The handlers are attached first, so the open event can set Connected. This call is
            // not inside a try, so anything it throws reaches the code that constructs the object.
            Socket.Connect();
        }


        private void LogPacket(string AData)
        {
            try
            {
                // Short texts are logged whole. A 2000-character message instead logs its first
                // 1400 characters followed by " ..... ". A null AData throws, and the exception is
                // caught and logged.
                if (AData.Length < 1500)
                {
                    MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), AData);
                }
                else
                {
                    MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), AData.Substring(0, 1400) + " ..... ");
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        private void _webSocket_OnMessage(object sender, MessageEventArgs e)
        {
            try
            {
                string msg = e.Data.ToString();

                LogPacket(e.Data.ToString());
                // The message is enqueued after logging. LogPacket catches its own errors, so a
                // logging failure does not stop the enqueue.
                AdminQueue.Enqueue(msg);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        private void _webSocket_OnClose(object sender, CloseEventArgs e)
        {
            try
            {
                // Connected is not cleared here, unlike in AdminSocket. After a close, Connect
                // still calls Send, and any exception from Send is logged.
                string msg = e.ToString();
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), msg);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        private void _webSocket_OnError(object sender, ErrorEventArgs e)
        {
            try
            {
                string msg = e.Message;
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), msg);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        private void _webSocket_OnOpen(object sender, EventArgs e)
        {
            try
            {
                string msg = " *** ";
                WebSocket ws = sender as WebSocket;

                if (ws != null)
                {
                    msg = ws.IsAlive.ToString();
                    Connected = ws.IsAlive;
                }

                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), msg);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        public void Send(string AMessage)
        {
            try
            {
                Socket.Send(AMessage);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        public void Connect(AuthLogonType AAuthLogonType)
        {
            try
            {
                // The logon is serialized even when it is not going to be sent.
                string msg = JsonConvert.SerializeObject(AAuthLogonType);

                // If OnOpen has not yet run or reported the socket alive, the logon is dropped
                // silently, so callers need the session open before calling.
                if (Connected)
                {
                    Send(msg);
                }
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        public void Disconnect()
        {
            try
            {
                // Close comes before unhooking, and once the handlers are removed nothing more
                // reaches the queue or the log from this socket.
                Socket.Close();
                Socket.OnOpen -= _webSocket_OnOpen;
                Socket.OnError -= _webSocket_OnError;
                Socket.OnClose -= _webSocket_OnClose;
                Socket.OnMessage -= _webSocket_OnMessage;
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }
    }
}
