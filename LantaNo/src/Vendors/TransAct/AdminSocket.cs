/*
 * Wraps a WebSocket session on the manager subprotocol that opens lazily. Connect serializes an
 * AdminUpdateType to JSON, opens the socket when the Connected flag is false, and sends only if
 * the socket then reports Open. The handlers only log, except OnOpen and OnClose, which set and
 * clear Connected so that a later Connect opens the socket again. Disconnect closes the socket and
 * detaches all four handlers. AdminPacket is the JSON body that AddUserClass sends over UDP.
 */
using System;
using System.Net.Sockets;


using WebSocketSharp;

using GarvaNor;

using Newtonsoft.Json;


namespace LantaNo.Vendors.TransAct
{
    // =========================================================================
    // =========================================================================
    public class AdminSocket
    {
        #region Private

        private SSQueue AdminQueue { get; set; } = null;
        private WebSocket Socket = null;

        /// <summary>
        /// Written by Connect, OnOpen and OnClose; Connect reads it to decide whether to open the
        /// socket before sending.
        /// </summary>
        private bool Connected = false;

        #endregion
        #region Public

        #endregion




        public string Name { get; private set; } = "AdminSocket";



        public AdminSocket(SSQueue AAuthQueue)
        {
            AdminQueue = AAuthQueue;

            // The constructor only builds the socket and attaches handlers; the first call to
            // Connect opens it.
            Socket = new WebSocket("wss://authenticationapi.transactfutures.com:1869", new string[] { "authenticatemanagerapi" });
            Socket.OnClose += new EventHandler<CloseEventArgs>(Socket_OnClose);
            Socket.OnError += new EventHandler<ErrorEventArgs>(Socket_OnError);
            Socket.OnMessage += new EventHandler<MessageEventArgs>(Socket_OnMessage);
            Socket.OnOpen += new EventHandler(Socket_OnOpen);
        }


        private void Socket_OnOpen(object sender, EventArgs e)
        {
            try
            {
                string msg = " *** ";
                WebSocket ws = sender as WebSocket;

                if (ws != null)
                {
                    // Connected follows IsAlive, not just the fact that the event fired. If sender
                    // is not a WebSocket, only " *** " is logged and Connected is left as it was.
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


        private void Socket_OnMessage(object sender, MessageEventArgs e)
        {
            try
            {
                // Messages on this session are only logged; nothing is put on the queue.
                string msg = e.Data.ToString();

                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), msg);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        private void Socket_OnError(object sender, ErrorEventArgs e)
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


        private void Socket_OnClose(object sender, CloseEventArgs e)
        {
            try
            {
                // Clearing the flag makes the next Connect call Socket.Connect again instead of
                // sending on a closed socket.
                Connected = false;
                string msg = e.ToString();
                MainForm.Log.Info(System.Reflection.MethodBase.GetCurrentMethod(), msg);
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }


        /// <summary>
        /// No state check here; anything the library throws is logged, not rethrown.
        /// </summary>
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


        public void Connect(AdminUpdateType AAdminUpdateType)
        {
            try
            {
                string msg = JsonConvert.SerializeObject(AAdminUpdateType);

                if (!Connected)
                {
                    // After the connect attempt, ReadyState decides. If the socket is not Open,
                    // Connected stays false and msg is dropped without a retry.
                    Socket.Connect();
                    Connected = Socket.ReadyState == WebSocketState.Open;
                }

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
                // The handlers are removed after Close, so no later events from this socket reach
                // this object. Connected is then changed only by a later Connect.
                Socket.Close();
                Socket.OnOpen -= Socket_OnOpen;
                Socket.OnError -= Socket_OnError;
                Socket.OnClose -= Socket_OnClose;
                Socket.OnMessage -= Socket_OnMessage;
            }
            catch (Exception ex)
            {
                MainForm.Log.Exception(System.Reflection.MethodBase.GetCurrentMethod(), ex);
            }
        }
    }

    // ==========================
    // ==========================
    public class AdminPacket
    {
        /// <summary>
        /// Json.NET writes the property names as keys, for example {"Mode":"…","Command":"ADD
        /// USER","Program":"LantaNo","Username":"…"}, and unset fields serialize as "".
        /// </summary>
        public string Mode { get; set; } = string.Empty;
        public string Command { get; set; } = string.Empty;
        public string Program { get; set; } = string.Empty;
        public string Username { get; set; } = string.Empty;
    }
}
